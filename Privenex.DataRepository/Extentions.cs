/*
 * Supplies the reflection helpers DataContext uses for keys, attributes and property access, plus
 * query extensions that fill link properties when the connection is a DataContext. GetKeyProperty
 * and GetCustomAttribute find [PrimaryKey] properties and [ForeignKey] markers. SetPropertyValue
 * and GetPropertyValue work by exact public instance property name and quietly do nothing, or
 * return null, when the object or property is missing. ToArray and FirstOrDefault route rows
 * through LoadItems or LoadEntity.
 */
using System.Linq;
using System.Reflection;
using SQLite.Net;
using SQLite.Net.Attributes;

namespace Privenex.DataRepository
{
    public static class Extentions
    {
        /// <summary>
        /// Returns the first public property with [PrimaryKey] in reflection order, or null when
        /// there is none.
        /// </summary>
        internal static PropertyInfo GetKeyProperty(this System.Type type)
        {
            return type.GetProperties().FirstOrDefault(x => x.GetCustomAttribute<PrimaryKeyAttribute>() != null);
        }

        /// <summary>
        /// Uses the runtime type, so a value typed as object finds its real key.
        /// </summary>
        internal static PropertyInfo GetKeyProperty(this object entity)
        {
            return entity.GetType().GetKeyProperty();
        }

        /// <summary>
        /// Any SQLiteException from the probe read is answered with CreateTable for T.
        /// </summary>
        public static void CreateTableIfNotExists<T>(this DataContext context)
            where T : new()
        {
            try
            {
                context.Table<T>().FirstOrDefault();
            }
            catch (SQLiteException)
            {
                context.CreateTable(typeof (T));
            }
        }

        /// <summary>
        /// Includes inherited attributes and returns null when the property has none.
        /// </summary>
        public static T GetCustomAttribute<T>(this PropertyInfo info) where T : System.Attribute
        {
            return (T)info.GetCustomAttributes(typeof(T), true).FirstOrDefault();
        }

        public static void SetPropertyValue(this object o, string propertyName, object value)
        {
            if (o == null)
            {
                return;
            }

            var property = o.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            if (property == null)
            {
                return;
            }

            property.SetValue(o, value, null);
        }

        /// <summary>
        /// On a DataContext every row gets its links loaded; on any other connection the rows are
        /// returned as read.
        /// </summary>
        public static T[] ToArray<T>(this TableQuery<T> query)
            where T : new()
        {
            var ctx = query.Connection as DataContext;
            if (ctx == null)
            {
                return Enumerable.ToArray(query);
            }

            return ctx.LoadItems(query);
        }

        public static T FirstOrDefault<T>(this TableQuery<T> query)
            where T : class, new()
        {
            var ctx = query.Connection as DataContext;
            var first = query.FirstOrDefault();

            if (ctx == null)
            {
                return first;
            }

            return ctx.LoadEntity(first);
        }

        public static T FirstOrDefault<T>(this DataContext context)
            where T : class, new()
        {
            var item = context.Table<T>().FirstOrDefault();
            if (item == null)
            {
                return null;
            }

            return context.LoadEntity(item);
        }

        /// <summary>
        /// A null result does not distinguish a missing property from one holding null.
        /// </summary>
        public static object GetPropertyValue(this object o, string propertyName)
        {
            if (o == null)
            {
                return null;
            }

            var property = o.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            if (property == null)
            {
                return null;
            }

            return property.GetValue(o, null);
        }
    }
}
