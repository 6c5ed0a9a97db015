/*
 * Message that carries active orders; the constructor starts Orders as an empty array rather than
 * null.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class ActiveOrdersInfo : MessageBase
    {
        public Order[] Orders { get; set; }

        public ActiveOrdersInfo(object sender) : base(sender)
        {
            Orders = new Order[0];
        }
    }
}
