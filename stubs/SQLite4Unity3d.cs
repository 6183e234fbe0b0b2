// Stand-in for the SQLite4Unity3d plugin: its SQLiteConnection hands on to the NuGet package
// sqlite-net-pcl, whose Execute and ExecuteScalar<T> do the work.
namespace SQLite4Unity3d
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, bool storeDateTimeAsTicks) : base(databasePath, storeDateTimeAsTicks) { }
    }
}
