/*
 * Message that carries the Order given to the send-order callback; Order stays null until it is
 * assigned.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class CreateOrderInfo : MessageBase
    {
        public Order Order { get; set; }

        public CreateOrderInfo(object sender) : base(sender)
        {
        }
    }
}
