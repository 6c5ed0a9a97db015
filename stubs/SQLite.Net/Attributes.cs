// Stand-in for SQLite.Net-PCL's mapping attributes (SQLite.Net.Attributes), which NuGet does not serve.
using System;

namespace SQLite.Net.Attributes
{
    /// <summary>Names the table a class is stored in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>Marks the property that is the table's primary key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>Marks a property that is not a column.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute
    {
    }
}
