/*
 * Message that carries an array of fares; Fares stays null until it is assigned.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class OrderFareInfo : MessageBase
    {
        public Fare[] Fares { get; set; }

        public OrderFareInfo(object sender) : base(sender)
        {
        }
    }
}
