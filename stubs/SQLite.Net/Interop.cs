// Stand-in for SQLite.Net-PCL's platform seam (SQLite.Net.Interop), which NuGet does not serve.
// The SQLite engine itself comes from Microsoft.Data.Sqlite, so a platform only names itself.
using System;

namespace SQLite.Net.Interop
{
    /// <summary>The platform binding a connection is opened with.</summary>
    public interface ISQLitePlatform
    {
    }

    /// <summary>How the database file is opened.</summary>
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4
    }
}
