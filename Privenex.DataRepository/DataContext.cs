/*
 * Extends the SQLite connection so that saving, reading and deleting an entity also handles the
 * rows reachable through its [ForeignKey] properties. A link is one of two kinds. When the
 * attribute names a property of the entity other than its primary key, the entity holds the linked
 * row's key, so that row is saved and deleted before the entity. Otherwise the linked rows hold
 * the entity's key, so they are saved after it, once its key is known, and deleted after it. Reads
 * go through LoadEntity, which queries each link and recurses into the rows it finds. The
 * per-connection sets _saving and _loading stop that recursion from looping on circular links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite.Net;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;

namespace Privenex.DataRepository
{
    public class DataContext : SQLiteConnection
    {
        public DataContext(ISQLitePlatform sqlitePlatform, string databasePath, bool storeDateTimeAsTicks = false)
            : base(sqlitePlatform, databasePath, storeDateTimeAsTicks)
        {
        }

        public DataContext(ISQLitePlatform sqlitePlatform, string databasePath, SQLiteOpenFlags openFlags,
            bool storeDateTimeAsTicks = false)
            : base(sqlitePlatform, databasePath, openFlags, storeDateTimeAsTicks)
        {
        }

        /// <summary>
        /// Saves the entity and its linked rows, replacing any stored copy, and returns the base
        /// InsertOrReplace count for this entity alone. It throws on null. It returns 0 without
        /// writing when the same instance is already being saved further up the stack, as happens
        /// when two entities link to each other.
        /// </summary>
        public int InsertOrReplace(object entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // A link back to an entity that a call further up is saving is left to that call.
            if (!_saving.Add(entity))
            {
                return 0;
            }

            // GetKeyProperty returns null for a type with no [PrimaryKey] property; then no stored
            // copy is looked up, and linked rows that hold this entity's key receive null.
            var pkInfo = entity.GetKeyProperty();
            var properties = GetLinkProperties(entity.GetType()).ToArray();

            var pkName = pkInfo == null ? string.Empty : pkInfo.Name;
            var entityType = entity.GetType();

            var pkValue = pkInfo == null ? null : pkInfo.GetValue(entity, null);
            // A value-type key is never null here, so a default key such as 0 is also looked up.
            if (pkValue != null)
            {
                var existsEntity = base.Find(pkValue, GetMapping(entityType));
                if (existsEntity != null)
                {
                    // The stored copy's links are loaded first because Delete walks those link
                    // properties to remove the rows stored with it; the current graph is then
                    // written back in full.
                    LoadEntity(existsEntity);
                    Delete(existsEntity);
                }
            }

            // These are links whose attribute names a property of this type, matched exactly,
            // other than its key, so this entity holds the linked row's key. Example:
            // [ForeignKey("OwnerId")] on a property Owner, with OwnerId declared on this type.
            var needSave = properties.Select(x => new PropertyWithAttributeInfo {Attribute = x.GetCustomAttribute<ForeignKeyAttribute>(), Property = x})
                .Where(x => entityType.GetProperty(x.Attribute.ForeignFieldName) != null &&
                            x.Attribute.ForeignFieldName != pkName);

            // Each such linked row is saved first, so that its key, including one assigned on
            // insert, can be copied into this entity's foreign-key property before the entity is
            // written; a collection throws, since one key property holds one linked key.
            this.InsertOrReplace(needSave, entity, (p, a, e) =>
            {
                var enumerableEntity = e as IEnumerable;
                if (enumerableEntity != null)
                {
                    throw new Exception("we don't support this kind of relation");
                }

                InsertOrReplace(e);

                var pk = e.GetKeyProperty();
                var linkedPkValue = pk.GetValue(e, null);
                // SetPropertyValue matches the name exactly, as the filter above did, so the
                // property found there is the one set.
                entity.SetPropertyValue(a.ForeignFieldName, linkedPkValue);
            });

            var retval = base.InsertOrReplace(entity);
            // The key is read again after the write, so that a key the base insert assigned is the
            // one passed to the dependent rows.
            pkValue = pkInfo == null ? null : pkInfo.GetValue(entity, null);
            // These are the remaining links, where the attribute names no property here or names
            // this entity's own key, so the linked rows hold this entity's key. Example:
            // [ForeignKey("ParentId")] on a List of child rows whose type declares ParentId.
            var otherEntities = properties.Select(x => new PropertyWithAttributeInfo {Attribute = x.GetCustomAttribute<ForeignKeyAttribute>(), Property = x})
                .Where(x => entityType.GetProperty(x.Attribute.ForeignFieldName) == null ||
                            x.Attribute.ForeignFieldName == pkName);

            // Each linked row, or each element of a linked collection, gets this entity's key
            // written into its foreign-key property and is then saved recursively.
            this.InsertOrReplace(otherEntities, entity, (p, a, e) =>
            {
                var enumerableEntity = e as IEnumerable;
                if (enumerableEntity != null)
                {
                    foreach (var item in enumerableEntity)
                    {
                        InsertOrReplace(item, pkValue, a);
                    }
                }
                else
                {
                    InsertOrReplace(e, pkValue, a);
                }
            });

            // Removing the instance lets a later, separate save of it run again.
            _saving.Remove(entity);
            return retval;
        }

        /// <summary>
        /// Get, Find and the predicate overload of Get return the base result with its links filled
        /// by LoadEntity; because they are declared new, calls made through an SQLiteConnection
        /// reference run the base versions and leave links unset.
        /// </summary>
        public new T Get<T>(object pk) where T : new()
        {
            var item = base.Get<T>(pk);

            return LoadEntity(item);
        }

        public new T Get<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            var item = base.Get(predicate);

            return LoadEntity(item);
        }

        public new T Find<T>(object pk) where T : new()
        {
            var item = base.Find<T>(pk);

            return LoadEntity(item);
        }

        /// <summary>
        /// Each row costs one extra query per link, plus the queries of the rows those links load.
        /// </summary>
        public T[] LoadTable<T>() where T : new()
        {
            return LoadItems(Table<T>());
        }

        /// <summary>
        /// The result is materialized here, so a deferred query runs once.
        /// </summary>
        internal T[] LoadItems<T>(IEnumerable<T> items) where T : new()
        {
            return items.Select(LoadEntity).ToArray();
        }

        /// <summary>
        /// Entities that InsertOrReplace calls further up the stack are saving.
        /// </summary>
        private readonly HashSet<object> _saving = new HashSet<object>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// Rows that LoadEntity calls further up the stack are loading, by type and key.
        /// </summary>
        private readonly Dictionary<Tuple<Type, object>, object> _loading = new Dictionary<Tuple<Type, object>, object>();

        /// <summary>
        /// Pairs a link property with its ForeignKeyAttribute so the filters and the save callbacks
        /// need not read the attribute again.
        /// </summary>
        private class PropertyWithAttributeInfo
        {
            public PropertyInfo Property { get; set; }

            public ForeignKeyAttribute Attribute { get; set; }
        }

        /// <summary>
        /// Calls action for each link whose current value on entity is non-null; null links are
        /// skipped, so they are neither saved nor cleared.
        /// </summary>
        private void InsertOrReplace(IEnumerable<PropertyWithAttributeInfo> propertyInfos, object entity, Action<PropertyInfo, ForeignKeyAttribute, object> action)
        {
            foreach (var item in propertyInfos)
            {
                var value = item.Property.GetValue(entity, null);
                if (value != null && action != null)
                {
                    action(item.Property, item.Attribute, value);
                }
            }
        }

        /// <summary>
        /// Sets the linked entity's property named by the attribute, matched ignoring case, to the
        /// owner's key, then saves it through the public InsertOrReplace. The linked type must
        /// declare that property, or propertyInfo is null and SetValue throws.
        /// </summary>
        private void InsertOrReplace(object entity, object pk, ForeignKeyAttribute info)
        {
            var propertyInfo = entity.GetType().GetProperty(info.ForeignFieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            propertyInfo.SetValue(entity, pk, null);
            InsertOrReplace(entity);
        }

        /// <summary>
        /// Returns the public instance properties carrying [ForeignKey], inherited attributes
        /// included, in reflection order. The result is materialized so callers can enumerate it
        /// more than once.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetLinkProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.GetCustomAttribute<ForeignKeyAttribute>() != null)
                .ToArray();
        }

        /// <summary>
        /// Fills every link property of entity from the database and returns it, or returns the
        /// instance already being loaded for the same runtime type and key. Null input gives
        /// default. It works from entity.GetType(), so rows that Query returns typed as object are
        /// still handled as their mapped type.
        /// </summary>
        internal T LoadEntity<T>(T entity) where T : new()
        {
            if (Equals(entity, default(T)))
            {
                return default(T);
            }

            var keys = GetLinkProperties(entity.GetType());

            var pk = entity.GetKeyProperty();
            var pkValue = pk == null ? null : pk.GetValue(entity, null);
            var pkName = pk == null ? string.Empty : pk.Name;

            var entityType = entity.GetType();
            // A link back to a row that a call further up is loading gets that call's instance.
            var loadingKey = Tuple.Create(entityType, pkValue);
            object loading;
            // Only a non-null key is looked up, so keyless rows are never shared; they are still
            // recorded under a null key and removed at the end.
            if (pkValue != null && _loading.TryGetValue(loadingKey, out loading))
            {
                return (T) loading;
            }

            // The entity is registered before its links are walked, so a linked row that points
            // back here resolves to this instance instead of recursing again.
            _loading[loadingKey] = entity;
            foreach (var item in keys)
            {
                var fk = item.GetCustomAttribute<ForeignKeyAttribute>();
                var foreignField = fk.ForeignFieldName == pkName
                    ? null
                    : entityType.GetProperty(fk.ForeignFieldName, BindingFlags.Public | BindingFlags.Instance);

                // With no local foreign-key property, the query matches this entity's own key;
                // otherwise it matches the key value this entity holds.
                var value = foreignField == null
                    ? pkValue
                    : foreignField.GetValue(entity, null);

                Type linkedType;
                // For a generic type only the first type argument is used, so List<Child> maps to
                // the Child table.
                if (item.PropertyType.IsArray)
                {
                    linkedType = item.PropertyType.GetElementType();
                }
                else if (item.PropertyType.IsGenericType)
                {
                    linkedType = item.PropertyType.GetGenericArguments()[0];
                }
                else
                {
                    linkedType = item.PropertyType;
                }

                var tableMap = new TableMapping(Platform, linkedType);
                var tableName = tableMap.TableName;

                // A [Table] name on the linked type, inherited ones included, overrides the mapped
                // table name.
                var customTable = linkedType.GetCustomAttributes(typeof (TableAttribute), true).FirstOrDefault() as TableAttribute;
                if (customTable != null)
                {
                    tableName = customTable.Name;
                }

                // Example: an Order with CustomerId and [ForeignKey("CustomerId")] Customer
                // queries the Customer table by Customer's key, passing the CustomerId value.
                // [ForeignKey("OrderId")] Line[] Lines, with no OrderId on Order, queries the Line
                // table where OrderId equals the Order's key.
                var fieldName = foreignField != null ? linkedType.GetKeyProperty().Name : fk.ForeignFieldName;

                var interfaces = item.PropertyType.GetInterfaces();
                // Arrays and collection types receive every matching row; any other type receives
                // only the first match or null.
                if (item.PropertyType.IsArray || interfaces.Contains(typeof (IEnumerable)))
                {
                    // Rows come back typed by tableMap, one per match; only the value is passed as
                    // a parameter.
                    var result =
                        Query(tableMap,
                            "select * from " + tableName + " where " + fieldName + " = @p0", value)
                            .ToArray();

                    Array array = null;
                    IList collection = null;
                    if (item.PropertyType.IsArray)
                    {
                        // The array is sized to the result count, so it has no spare slots.
                        array = Array.CreateInstance(linkedType, result.Length);
                    }
                    else
                    {
                        // A collection interface gets a List of the element type; any other
                        // collection type must have a parameterless constructor and implement
                        // IList, or the exception below is thrown.
                        collection = Activator.CreateInstance(item.PropertyType.IsInterface
                            ? typeof (List<>).MakeGenericType(linkedType)
                            : item.PropertyType) as IList;
                    }

                    if (array == null && collection == null)
                    {
                        // Reached when the collection type is not an IList; the message is the
                        // type name.
                        throw new Exception(item.PropertyType.Name ?? "");
                    }

                    for (var i = 0; i < result.Length; i++)
                    {
                        // Each element is loaded recursively before it is stored, and it goes
                        // through the _loading check like any other row.
                        var loadedEntity = LoadEntity(result[i]);
                        if (array != null)
                        {
                            array.SetValue(loadedEntity, i);
                        }
                        else
                        {
                            collection.Add(loadedEntity);
                        }
                    }

                    // An empty result still assigns an empty array or collection, not null.
                    item.SetValue(entity, array == null ? (object) collection : array, null);
                }
                else
                {
                    // Only the first match is used; with none, LoadEntity returns null and the
                    // property is set to null.
                    var result =
                        Query(tableMap, "select * from " + tableName + " where " + fieldName + " = @p0", value).FirstOrDefault();

                    result = LoadEntity(result);
                    item.SetValue(entity, result, null);
                }
            }

            // Removed once all links are set, so a later load of the same row builds a fresh
            // instance.
            _loading.Remove(loadingKey);
            return entity;
        }

        /// <summary>
        /// Deletes entity's row and, one level deep, the rows its link properties currently hold,
        /// using the base Delete, so the links of those rows are not followed. The type must have a
        /// [PrimaryKey] property, since its Name is read. Returns the base count for entity alone.
        /// </summary>
        public new int Delete(object entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            var entityType = entity.GetType();
            var primaryKey = entityType.GetKeyProperty();
            var properties = GetLinkProperties(entityType).ToArray();

            var pkName = primaryKey.Name;
            var needDelete = properties.Select(x => new { Attribute = x.GetCustomAttribute<ForeignKeyAttribute>(), Property = x })
                .Where(x => entityType.GetProperty(x.Attribute.ForeignFieldName) != null &&
                            x.Attribute.ForeignFieldName != pkName);

            // Rows this entity holds keys to are deleted before the entity's own row.
            foreach (var item in needDelete)
            {
                var value = item.Property.GetValue(entity, null);
                var collection = value as IEnumerable;
                if (collection == null && value != null)
                {
                    // A null link value has nothing to delete.
                    base.Delete(value);
                }
                else if (collection != null)
                {
                    foreach (var ivalue in collection)
                    {
                        base.Delete(ivalue);
                    }
                }
            }

            var retval = base.Delete(entity);

            var otherEntities = properties.Select(x => new
            {
                Attribute = x.GetCustomAttribute<ForeignKeyAttribute>(), Property = x
            }).Where(x => entityType.GetProperty(x.Attribute.ForeignFieldName) == null ||
                          x.Attribute.ForeignFieldName == pkName);

            // Rows that hold this entity's key are deleted after it.
            foreach (var item in otherEntities)
            {
                var value = item.Property.GetValue(entity, null);
                var collection = value as IEnumerable;
                if (collection == null && value != null)
                {
                    base.Delete(value);
                }
                else if (collection != null)
                {
                    foreach (var ivalue in collection)
                    {
                        base.Delete(ivalue);
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Empties T's table and, for every link property, the entire linked table, including rows
        /// not linked to T. Owner-side tables are cleared before T's and dependent tables after.
        /// Only the base count for T is returned, and T must have a [PrimaryKey] property.
        /// </summary>
        public new int DeleteAll<T>()
            where T : class
        {
            var entityType = typeof (T);

            var primaryKey = entityType.GetKeyProperty();
            var properties = GetLinkProperties(entityType).ToArray();

            var pkName = primaryKey.Name;
            var needDelete = properties.Select(x => new { Attribute = x.GetCustomAttribute<ForeignKeyAttribute>(), Property = x })
                .Where(x => entityType.GetProperty(x.Attribute.ForeignFieldName) != null &&
                            x.Attribute.ForeignFieldName != pkName);

            foreach (var item in needDelete)
            {
                var type = GetPropertyType(item.Property);

                var tableMap = new TableMapping(Platform, type);
                var tableName = tableMap.TableName;

                var customTable = type.GetCustomAttributes(typeof (TableAttribute), true).FirstOrDefault() as TableAttribute;
                if (customTable != null)
                {
                    tableName = customTable.Name;
                }

                Execute(string.Format("delete from \"{0}\"", tableName));
            }

            var retval = base.DeleteAll<T>();

            var otherEntities = properties.Select(x => new {Attribute = x.GetCustomAttribute<ForeignKeyAttribute>(), Property = x})
                .Where(x => entityType.GetProperty(x.Attribute.ForeignFieldName) == null ||
                            x.Attribute.ForeignFieldName == pkName);

            foreach (var item in otherEntities)
            {
                var type = GetPropertyType(item.Property);

                var tableMap = new TableMapping(Platform, type);
                var tableName = tableMap.TableName;

                var customTable = type.GetCustomAttributes(typeof (TableAttribute), true).FirstOrDefault() as TableAttribute;
                if (customTable != null)
                {
                    tableName = customTable.Name;
                }

                Execute(string.Format("delete from \"{0}\"", tableName));
            }

            return retval;
        }

        /// <summary>
        /// Uses the same element-type rule as LoadEntity: the array element type, else the first
        /// generic argument, else the property type.
        /// </summary>
        private Type GetPropertyType(PropertyInfo info)
        {
            if (info.PropertyType.IsArray)
            {
                return info.PropertyType.GetElementType();
            }

            if (info.PropertyType.IsGenericType)
            {
                return info.PropertyType.GetGenericArguments()[0];
            }

            return info.PropertyType;
        }
    }
}
