/*
 * Message without payload, passed to the order-cancellation callback.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class OrderCancellationInfo : MessageBase
    {
        public OrderCancellationInfo(object sender) : base(sender)
        {
        }
    }
}
