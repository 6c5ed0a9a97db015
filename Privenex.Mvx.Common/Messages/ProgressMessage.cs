/*
 * A messenger message that carries only the base success flag and text.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Privenex.Mvx.Common.Messages
{
    public class ProgressMessage:MessageBase
    {
        public ProgressMessage(object sender) : base(sender)
        {
        }
    }
}
