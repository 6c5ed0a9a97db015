namespace Privenex.Common.Abstractions
{
    /// <summary>
    /// Takes the text a speech recogniser heard.
    /// </summary>
    public interface ISpeechRecognition
    {
        void RecognitionDone(string result);
    }
}
