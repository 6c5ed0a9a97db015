// Stand-in for SQLite.Net-PCL's Android platform package (SQLite.Net.Platform.XamarinAndroid),
// which NuGet does not serve: the platform 008 registers and the resource ids its designer file sets.
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    /// <summary>The Android platform; the engine is loaded by Microsoft.Data.Sqlite.</summary>
    public class SQLitePlatformAndroid : ISQLitePlatform
    {
    }

    /// <summary>The package's resource ids, assigned by the app's Resource.Designer.cs.</summary>
    public partial class Resource
    {
        public partial class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
