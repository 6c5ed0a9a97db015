namespace Privenex.Common.Abstractions
{
    /// <summary>
    /// Log with string.Format style messages.
    /// </summary>
    public interface ILog
    {
        void Error(string message, params object[] args);
        void Debug(string message, params object[] args);
        void Warning(string message, params object[] args);
    }
}
