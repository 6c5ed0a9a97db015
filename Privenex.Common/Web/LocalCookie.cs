using System;
using SQLite.Net.Attributes;

namespace Privenex.Common.Web
{
    /// <summary>
    /// A cookie as a stored row; a cookie is known by its domain, path and name, so saving it again
    /// replaces the old row.
    /// </summary>
    [Table("tbl_Cookies")]
    public class LocalCookie
    {
        [PrimaryKey]
        public string Key
        {
            get { return Domain + "|" + Path + "|" + Name; }
            set { }
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public string Path { get; set; }
        public string Domain { get; set; }
        public DateTime Expires { get; set; }
        public bool HttpOnly { get; set; }
    }
}
