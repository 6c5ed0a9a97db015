/*
 * SQLite row keyed by a Guid that records whether the agreement was accepted and the date it was
 * accepted.
 */
using System;
using Privenex.Common;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_Alarm")]
    public class Alarm : ModelBase
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public Boolean IAgree { get; set; }
        public DateTime Date { get; set; }
    }
}
