/*
 * Carries an order's Id and Status strings, a decimal Price and a DateTime Time, which is why
 * System is imported.
 */
using System;

namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexOrderDetails
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public decimal Price { get; set; }
        public DateTime Time { get; set; }
    }
}
