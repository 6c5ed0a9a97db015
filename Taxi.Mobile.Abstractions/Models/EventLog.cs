/*
 * Log entry row that ties an event type, a time and a message to an order. The constructor assigns
 * a fresh Guid, so each new entry gets its own key.
 */
using System;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_EventLog")]
    public class EventLog
    {
        public EventLog()
        {
            Id = Guid.NewGuid();
        }

        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid OrderId { get; set; }
        public EventType Type { get; set; }
        public DateTime Time { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The explicit values keep each member's integer fixed even if members are reordered.
    /// </summary>
    public enum EventType
    {
        Created = 0,
        Accepted = 1,
        Done = 2,
        Rejected = 3,
        Canceled = 4,
        Waiting = 5,
        Fail = 6,
        Execute = 7,
        NotFound = 8,
        OnTheWay = 9,
        Unknown = 10
    }
}
