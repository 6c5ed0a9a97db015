// Stand-in for SQLite.Net-PCL's TableMapping and TableQuery<T>, which NuGet does not serve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    /// <summary>
    /// How a class is stored: its table (TableAttribute, else the class name), its columns (public
    /// read-write properties not marked Ignore) and its primary key (the PrimaryKey column).
    /// </summary>
    public class TableMapping
    {
        public TableMapping(ISQLitePlatform platform, Type type)
        {
            MappedType = type;
            var table = type.GetCustomAttributes(typeof (TableAttribute), true).FirstOrDefault() as TableAttribute;
            TableName = table != null ? table.Name : type.Name;
            Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.GetGetMethod() != null && x.GetSetMethod() != null && x.GetIndexParameters().Length == 0 &&
                            !x.IsDefined(typeof (IgnoreAttribute), true))
                .ToArray();
            PK = Columns.FirstOrDefault(x => x.IsDefined(typeof (PrimaryKeyAttribute), true));
        }

        public Type MappedType { get; private set; }

        public string TableName { get; private set; }

        internal PropertyInfo[] Columns { get; private set; }

        internal PropertyInfo PK { get; private set; }

        internal PropertyInfo FindColumn(string name)
        {
            return Columns.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// The rows of one table, read when enumerated; Where and the orderings run over the read rows.
    /// </summary>
    public class TableQuery<T> : IEnumerable<T>
    {
        private readonly Func<IEnumerable<T>> _rows;

        internal TableQuery(SQLiteConnection connection, Func<IEnumerable<T>> rows)
        {
            Connection = connection;
            _rows = rows;
        }

        public SQLiteConnection Connection { get; private set; }

        public TableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            var test = predicate.Compile();
            return new TableQuery<T>(Connection, () => _rows().Where(test));
        }

        public TableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> key)
        {
            var get = key.Compile();
            return new TableQuery<T>(Connection, () => _rows().OrderBy(get));
        }

        public TableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> key)
        {
            var get = key.Compile();
            return new TableQuery<T>(Connection, () => _rows().OrderByDescending(get));
        }

        public T FirstOrDefault()
        {
            return _rows().FirstOrDefault();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _rows().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
