/*
 * A messenger message that adds a MessageType to the base success flag and text.
 */
using Privenex.Common.Entities;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Privenex.Mvx.Common.Messages
{
    public class UiMessage : MessageBase
    {
        public MessageType Type { get; set; }

        public UiMessage(object sender) : base(sender)
        {
        }
    }
}
