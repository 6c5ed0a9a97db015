namespace Privenex.Common.Abstractions
{
    /// <summary>
    /// JSON decoding used by the web helpers.
    /// </summary>
    public interface IJsonConverter
    {
        T DeserializeObject<T>(string inputText);
    }
}
