/*
 * Marks a link property; ForeignFieldName names the property holding the joining key, on the
 * declaring type or the linked one.
 */
using System;

namespace Privenex.DataRepository
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class ForeignKeyAttribute : Attribute
    {
        public string ForeignFieldName { get; set; }

        public ForeignKeyAttribute(string name)
        {
            ForeignFieldName = name;
        }
    }
}
