/*
 * Fare row keyed by OrderId, so at most one fare is stored per order; Order adds its Price to the
 * selected option costs to get TotalPrice.
 */
using System;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_Fare")]
    public class Fare
    {
        [PrimaryKey]
        public Guid OrderId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public int CarsCount { get; set; }
        public int ServiceFareId { get; set; }
    }
}
