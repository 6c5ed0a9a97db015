// Stand-in for SQLite.Net-PCL's SQLiteConnection and SQLiteException, which NuGet does not serve.
// Statements are handed to Microsoft.Data.Sqlite; values are always bound as parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Data.Sqlite;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    /// <summary>Thrown when SQLite refuses a statement, for example on a missing table.</summary>
    public class SQLiteException : Exception
    {
        public SQLiteException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// An open database file. Guids are stored as text, DateTimes as text (or ticks when asked),
    /// decimals as reals, bools and enums as integers.
    /// </summary>
    public class SQLiteConnection : IDisposable
    {
        private readonly SqliteConnection _db;
        private readonly bool _storeDateTimeAsTicks;

        public SQLiteConnection(ISQLitePlatform sqlitePlatform, string databasePath, bool storeDateTimeAsTicks = false)
            : this(sqlitePlatform, databasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, storeDateTimeAsTicks)
        {
        }

        public SQLiteConnection(ISQLitePlatform sqlitePlatform, string databasePath, SQLiteOpenFlags openFlags,
            bool storeDateTimeAsTicks = false)
        {
            Platform = sqlitePlatform;
            _storeDateTimeAsTicks = storeDateTimeAsTicks;
            var mode = openFlags.HasFlag(SQLiteOpenFlags.ReadOnly) ? SqliteOpenMode.ReadOnly
                : openFlags.HasFlag(SQLiteOpenFlags.Create) ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite;
            // No pooling: a closed connection must release the file, which the app may delete.
            _db = new SqliteConnection(new SqliteConnectionStringBuilder {DataSource = databasePath, Mode = mode, Pooling = false}.ToString());
            Run(() => _db.Open());
        }

        public ISQLitePlatform Platform { get; private set; }

        public TableMapping GetMapping(Type type)
        {
            return new TableMapping(Platform, type);
        }

        public int CreateTable<T>()
        {
            return CreateTable(typeof (T));
        }

        /// <summary>Creates the table unless it exists; the primary key column is the key.</summary>
        public int CreateTable(Type type)
        {
            var map = GetMapping(type);
            // Unlike SQLite.Net, whose CreateTable adds the columns a class has gained to a table
            // that already exists, this stub leaves an existing table untouched, so a property
            // added later gets no column.
            var columns = map.Columns.Select(x => Quote(x.Name) + " " + ColumnType(x.PropertyType) + (x == map.PK ? " primary key" : ""));
            return Execute("create table if not exists " + Quote(map.TableName) + " (" + string.Join(", ", columns) + ")");
        }

        public int Execute(string query, params object[] args)
        {
            return Run(() =>
            {
                using (var command = Command(query, args))
                {
                    return command.ExecuteNonQuery();
                }
            });
        }

        /// <summary>Runs the query and makes one object of the mapped type per row.</summary>
        public List<object> Query(TableMapping map, string query, params object[] args)
        {
            return Run(() =>
            {
                var result = new List<object>();
                using (var command = Command(query, args))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = Activator.CreateInstance(map.MappedType);
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            var column = map.FindColumn(reader.GetName(i));
                            if (column != null)
                            {
                                column.SetValue(item, FromDb(reader.GetValue(i), column.PropertyType), null);
                            }
                        }

                        result.Add(item);
                    }
                }

                return result;
            });
        }

        public TableQuery<T> Table<T>() where T : new()
        {
            var map = GetMapping(typeof (T));
            // Unlike SQLite.Net, which turns a table query's Where and orderings into SQL, this
            // stub reads the whole table on every enumeration and filters and sorts the rows in
            // memory, and Find or Get with a predicate works the same way.
            return new TableQuery<T>(this, () => Query(map, "select * from " + Quote(map.TableName)).Cast<T>());
        }

        /// <summary>The row whose primary key equals pk, or null.</summary>
        public object Find(object pk, TableMapping map)
        {
            return Query(map, "select * from " + Quote(map.TableName) + " where " + Quote(KeyOf(map).Name) + " = @p0", pk)
                .FirstOrDefault();
        }

        public T Find<T>(object pk) where T : new()
        {
            var item = Find(pk, GetMapping(typeof (T)));
            return item == null ? default(T) : (T) item;
        }

        public T Find<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            return Table<T>().Where(predicate).FirstOrDefault();
        }

        public T Get<T>(object pk) where T : new()
        {
            var item = Find(pk, GetMapping(typeof (T)));
            if (item == null)
            {
                throw new InvalidOperationException("No " + typeof (T).Name + " with key " + pk);
            }

            return (T) item;
        }

        public T Get<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            return Table<T>().Where(predicate).First();
        }

        /// <summary>Writes every column; a row with the same primary key is replaced.</summary>
        public int InsertOrReplace(object obj)
        {
            var map = GetMapping(obj.GetType());
            var names = map.Columns.Select(x => Quote(x.Name));
            var values = map.Columns.Select((x, i) => "@p" + i);
            return Execute("insert or replace into " + Quote(map.TableName) + " (" + string.Join(", ", names) + ") values (" +
                           string.Join(", ", values) + ")", map.Columns.Select(x => x.GetValue(obj, null)).ToArray());
        }

        /// <summary>Deletes the row with the object's primary key; a null object is refused.</summary>
        public int Delete(object objectToDelete)
        {
            if (objectToDelete == null)
            {
                throw new ArgumentNullException("objectToDelete");
            }

            var map = GetMapping(objectToDelete.GetType());
            var pk = KeyOf(map);
            return Execute("delete from " + Quote(map.TableName) + " where " + Quote(pk.Name) + " = @p0", pk.GetValue(objectToDelete, null));
        }

        public int DeleteAll<T>()
        {
            return Execute("delete from " + Quote(GetMapping(typeof (T)).TableName));
        }

        public void Dispose()
        {
            _db.Dispose();
        }

        private static System.Reflection.PropertyInfo KeyOf(TableMapping map)
        {
            if (map.PK == null)
            {
                throw new NotSupportedException(map.MappedType.Name + " has no PrimaryKey property");
            }

            return map.PK;
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }

        private static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new SQLiteException(e.Message, e);
            }
        }

        private static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        private SqliteCommand Command(string query, object[] args)
        {
            var command = _db.CreateCommand();
            command.CommandText = query;
            for (var i = 0; i < args.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, ToDb(args[i]));
            }

            return command;
        }

        private string ColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof (bool) || type == typeof (int) || type == typeof (long) || type.IsEnum ||
                type == typeof (DateTime) && _storeDateTimeAsTicks)
            {
                return "integer";
            }

            if (type == typeof (double) || type == typeof (decimal))
            {
                return "real";
            }

            if (type == typeof (string) || type == typeof (Guid) || type == typeof (DateTime))
            {
                return "text";
            }

            throw new NotSupportedException("No column type for " + type);
        }

        private object ToDb(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            if (value is Guid)
            {
                return value.ToString();
            }

            if (value is DateTime)
            {
                var date = (DateTime) value;
                return _storeDateTimeAsTicks ? (object) date.Ticks : date.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            }

            if (value is Enum)
            {
                return Convert.ToInt64(value);
            }

            if (value is decimal)
            {
                return (double) (decimal) value;
            }

            return value;
        }

        private static object FromDb(object value, Type type)
        {
            if (value is DBNull)
            {
                return null;
            }

            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof (Guid))
            {
                return Guid.Parse((string) value);
            }

            if (type == typeof (DateTime))
            {
                return value is long ? new DateTime((long) value) : DateTime.Parse((string) value, CultureInfo.InvariantCulture);
            }

            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }

            if (type == typeof (bool))
            {
                return (long) value != 0;
            }

            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
