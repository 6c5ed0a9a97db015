/*
 * Result of an order price calculation, passed to the calculation callback. It holds the candidate
 * fares, the route distance and duration, and a default class number.
 */
using System;
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class OrderCalculationInfo : MessageBase
    {
        public Fare[] Fares { get; set; }
        public decimal Distance { get; set; }
        public TimeSpan Duration { get; set; }
        public int DefaultClass { get; set; }
        public OrderCalculationInfo(object sender) : base(sender)
        {
        }
    }
}
