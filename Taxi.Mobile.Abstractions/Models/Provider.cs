/*
 * Provider settings row keyed by Id, holding feature flags and a discount as columns. Specs, the
 * list of ServiceOption entries, is marked Ignore and related through ProviderId, so it is not
 * saved as part of this row.
 */
using System;
using Privenex.DataRepository;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_Provider")]
    public class Provider
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        [Ignore]
        [ForeignKey("ProviderId")]
        public ServiceOption[] Specs { get; set; }

        public bool AllowRent { get; set; }
        public bool AllowCustomerCost { get; set; }
        public bool AllowTaxometer { get; set; }
        public bool Tariff2Calc { get; set; }
        public bool UseProps { get; set; }
        public bool Cashless { get; set; }
        public bool ChangeFare { get; set; }
        public bool AnonymousOrder { get; set; }
        public decimal Discount { get; set; }
    }
}
