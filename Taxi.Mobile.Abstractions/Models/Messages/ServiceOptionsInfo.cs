/*
 * Message that carries the Provider settings, passed to the callback for available options.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class ServiceOptionsInfo : MessageBase
    {
        public Provider Provider { get; set; }

        public ServiceOptionsInfo(object sender) : base(sender)
        {
        }
    }
}
