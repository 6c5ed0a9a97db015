/*
 * Payload-free message that TransportBase publishes when it finds the network lost.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class NetworkStatusInfo : MessageBase
    {
        public NetworkStatusInfo(object sender) : base(sender)
        {
        }
    }
}
