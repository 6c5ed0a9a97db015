namespace Privenex.Common.Entities
{
    /// <summary>
    /// What a view model asks its view to show or hide.
    /// </summary>
    public class ProgressMessageResult
    {
        public string Text { get; set; }
        public MessageType MessageType { get; set; }
    }
}
