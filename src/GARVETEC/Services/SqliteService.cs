/*
 * The app's local store: one SQLite database at DatabasePath, a setting that the platform project
 * may change at start. Each table is created before it is used.
 */
using System;
using System.IO;
using SQLite;

namespace GARVETEC.Services
{
    public static class SqliteService
    {
        static readonly object sync = new object();
        static SQLiteConnection connection;
        static string databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GARVETEC.db3");

        public static string DatabasePath
        {
            get => databasePath;
            set
            {
                lock (sync)
                {
                    connection?.Close();
                    connection = null;
                    databasePath = value;
                }
            }
        }

        static SQLiteConnection Connection
        {
            get
            {
                lock (sync)
                {
                    if (connection == null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(databasePath)));
                        connection = new SQLiteConnection(databasePath);
                    }
                    return connection;
                }
            }
        }

        /// <summary>The first stored row of T, or null when there is none.</summary>
        public static T GetOneObject<T>() where T : new()
        {
            Connection.CreateTable<T>();
            return Connection.Table<T>().FirstOrDefault();
        }

        public static void DropTable<T>() where T : new()
        {
            Connection.DropTable<T>();
        }

        public static void Insert<T>(ref T item) where T : new()
        {
            Connection.CreateTable<T>();
            Connection.Insert(item);
        }
    }
}
