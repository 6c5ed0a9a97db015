/*
 * Base types for messenger messages. Each message carries its sender, a success flag and text.
 * ArrayMessage adds a typed item array for list results.
 */
using System;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Privenex.Mvx.Common.Messages
{
    public abstract class MessageBase : MvxMessage
    {
        public bool IsSuccessful { get; set; }

        public String Message { get; set; }

        protected MessageBase(object sender) : base(sender)
        {
        }
    }

    /// <summary>
    /// ListBaseViewModel subscribes to subclasses of this type and reads Items.
    /// </summary>
    public abstract class ArrayMessage<TArrayItem> : MessageBase
    {
        protected ArrayMessage(object sender) : base(sender)
        {
        }

        public TArrayItem[] Items { get; set; }
    }
}
