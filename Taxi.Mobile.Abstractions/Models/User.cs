/*
 * User row keyed by Id, holding a phone number, a name, an authentication flag and a code.
 */
using System;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_User")]
    public class User
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public string Phone { get; set; }
        public string Name { get; set; }
        public bool IsAuthenicated { get; set; }
        public string Code { get; set; }
    }
}
