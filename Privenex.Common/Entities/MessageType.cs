using System;

namespace Privenex.Common.Entities
{
    /// <summary>
    /// Kind of notice shown to the user; Notification is a flag added to any other kind.
    /// </summary>
    [Flags]
    public enum MessageType
    {
        Default = 0,
        Background = 1,
        Information = 2,
        Info = Information,
        Error = 4,
        Failure = 8,
        Success = 16,
        Wait = 32,
        Notification = 64
    }
}
