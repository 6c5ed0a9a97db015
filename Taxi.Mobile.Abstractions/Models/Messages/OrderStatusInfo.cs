/*
 * Message that carries orders for the status-update callback; Orders stays null until it is
 * assigned.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class OrderStatusInfo : MessageBase
    {
        public Order[] Orders { get; set; }

        public OrderStatusInfo(object sender) : base(sender)
        {
        }
    }
}
