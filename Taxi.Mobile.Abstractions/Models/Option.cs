/*
 * Order option row stored in SQLite. Its value is kept as text in ValueString and turned back into
 * a typed value on read, according to ValueType. ValueType itself is not stored; TypeName is the
 * stored column, and its setter rebuilds ValueType through Type.GetType. A row read back therefore
 * regains its typed Value only through TypeName.
 */
using System;
using Privenex.Common;
using Privenex.Common.Entities;
using SQLite.Net.Attributes;

namespace Taxi.Mobile.Abstractions.Models
{
    [Table("tbl_OrderOptions")]
    public class Option : ModelBase
    {
        public Option()
        {
            // Each option gets its own key, so the options of an order never share one row.
            Id = Guid.NewGuid();
        }

        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid OrderId { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public bool CanDuplicate { get; set; }
        public bool IsSelected { get; set; }
        public bool IsCommon { get; set; }
        public string ValueString { get; set; }

        [Ignore]
        public Type ValueType { get; set; }

        [Ignore]
        public object Value
        {
            get
            {
                // A missing value reads as DoesntMatter for an OptionValues option and as null for
                // every other type.
                if (ValueString == null)
                {
                    if(ValueType == typeof(OptionValues))
                        return OptionValues.DoesntMatter;
                    return null;
                }
                // int.Parse throws when the stored text is not numeric.
                if (ValueType == typeof(int))
                    return int.Parse(ValueString);

                if (ValueType == typeof (OptionValues))
                {
                    // Parsing ignores case, so "yes" gives OptionValues.Yes, while an unknown name
                    // throws.
                    return Enum.Parse(typeof(OptionValues), ValueString, true);
                }
                // Any other type, including a null ValueType, gets the raw string back.
                return ValueString;
            }
            set
            {
                if (value == null)
                {
                    ValueString = null;
                    return;
                }
                // The value is stored through ToString, so an enum is saved by its name, which the
                // case-insensitive parse above reads back.
                ValueString = value.ToString();
            }
        }

        public string TypeName { get { return ValueType == null?null:ValueType.ToString(); } 
            set { 
                // A null name is ignored and leaves ValueType as it was.
                if (value == null)
                    return;
                // Type.GetType returns null for a name it cannot resolve, and Value then returns
                // the raw string.
                ValueType = Type.GetType(value);
            }
        }

        public decimal Cost { get; set; }
        public string CostUnit { get; set; }
    }
}
