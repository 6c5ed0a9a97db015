/*
 * Option offered by a provider, stored in its own table and linked to it by ProviderId; this class
 * declares no primary key.
 */
using System;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_ProviderOptions")]
    public class ServiceOption
    {
        public Guid ProviderId { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public decimal CostValue { get; set; }
        public string CostUnit { get; set; }
        public bool Duplicate { get; set; }
    }
}
