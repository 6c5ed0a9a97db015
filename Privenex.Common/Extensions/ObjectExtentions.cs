using System;
using System.Collections.Generic;

namespace Privenex.Common.Extensions
{
    public static class ObjectExtentions
    {
        /// <summary>
        /// The first value that is neither null nor empty, else the default value.
        /// </summary>
        public static string Coalesce(string defaultValue, params string[] values)
        {
            foreach (var value in values)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }

            return defaultValue;
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
