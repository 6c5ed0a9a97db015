/*
 * Message that carries a single Order, passed to the callback for an order-details lookup.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class OrderDetailsInfo : MessageBase
    {
        public Order Order { get; set; }

        public OrderDetailsInfo(object sender) : base(sender)
        {
        }
    }
}
