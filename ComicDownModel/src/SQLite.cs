/*
 * Keeps settings and the comic list in a SQLite file at Config.DBPath through
 * Microsoft.Data.Sqlite. Every public method opens its own connection with Open, which also runs
 * the schema, so callers need no setup step or call order. Settings are key-value rows.
 * UpdateComics saves the comic list whole, and GetComics reads it back whole by column index in
 * the Comics table's order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace ComicDown.Model
{
    /// <summary>
    /// The local database at Config.DBPath: the settings and what the lists show of each comic.
    /// The schema is made when missing. Each call opens the file anew, so the database follows
    /// Config.DBPath.
    /// </summary>
    public class SQLite
    {
        /// <summary>
        /// The single shared instance holds no connection, since each call opens and disposes its
        /// own.
        /// </summary>
        private static readonly SQLite _instance = new SQLite();
        public static SQLite Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// INSERT INTO Comics VALUES and the index reads in GetComics both rely on this column
        /// order, so a new column has to be added in step with both.
        /// </summary>
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS Config (Key TEXT PRIMARY KEY, Value TEXT);" +
            "CREATE TABLE IF NOT EXISTS Comics (Name TEXT, PinYin TEXT, PageUrl TEXT, CoverUrl TEXT, Author TEXT, " +
            "Status TEXT, Introduction TEXT, IsFavourite INTEGER, IsInformed INTEGER, DownloadTimes INTEGER, " +
            "EpisodeDownloadTimes INTEGER, LastDownloadEpisodeName TEXT);";

        private SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + Config.DBPath);
            connection.Open();
            // IF NOT EXISTS makes this create the tables only on a fresh file, so it can run on
            // every open.
            Execute(connection, Schema);
            return connection;
        }

        private static int Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    // Values bind by position to $0, $1 and so on, and a null is sent as
                    // DBNull.Value so the column stores NULL.
                    command.Parameters.AddWithValue("$" + i, values[i] ?? DBNull.Value);
                }
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The stored value, or null when the key was never set.
        /// </summary>
        public string GetConfig(string key)
        {
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT Value FROM Config WHERE Key = $key";
                command.Parameters.AddWithValue("$key", key);
                // ExecuteScalar gives null when no row matches, and as string also turns a stored
                // NULL into null.
                return command.ExecuteScalar() as string;
            }
        }

        public void SetConfig(string key, string value)
        {
            using (var connection = Open())
            {
                // Key is the primary key, so setting a key again replaces its row instead of
                // adding a second one.
                Execute(connection, "INSERT OR REPLACE INTO Config (Key, Value) VALUES ($0, $1)", key, value);
            }
        }

        /// <summary>
        /// Replaces the stored comics with the list's.
        /// </summary>
        public void UpdateComics(ComicList comics)
        {
            using (var connection = Open())
            {
                // The delete and the inserts that follow run in one transaction, which the COMMIT
                // below ends.
                Execute(connection, "BEGIN; DELETE FROM Comics;");
                foreach (Comic comic in comics.ToArray())
                {
                    // Booleans and counts go into INTEGER columns, and a comic with no cover
                    // stores NULL in CoverUrl.
                    Execute(connection, "INSERT INTO Comics VALUES ($0, $1, $2, $3, $4, $5, $6, $7, $8, $9, $10, $11)",
                        comic.Name.Name, comic.Name.PinYinName, comic.PageUrl.AbsoluteUri,
                        comic.CoverImageUri == null ? null : comic.CoverImageUri.AbsoluteUri,
                        comic.Author, comic.FinishStatus, comic.Introduction, comic.IsFavourite, comic.IsInformed,
                        comic.DownloadTimes, comic.EpisodeDownloadTimes, comic.LastDownloadEpisodeName);
                }
                Execute(connection, "COMMIT");
            }
        }

        /// <summary>
        /// The stored comics, each with its site found again from its page.
        /// </summary>
        public IEnumerable<Comic> GetComics()
        {
            var list = new List<Comic>();
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM Comics";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The site is not stored, so SystemData.GetSite finds it again from the
                        // page address in column 2.
                        var page = new Uri(reader.GetString(2));
                        list.Add(new Comic(reader.GetString(0), reader.GetString(1), page, SystemData.GetSite(page))
                        {
                            CoverImageUri = reader.IsDBNull(3) ? null : new Uri(reader.GetString(3)),
                            Author = reader.IsDBNull(4) ? null : reader.GetString(4),
                            FinishStatus = reader.IsDBNull(5) ? null : reader.GetString(5),
                            Introduction = reader.IsDBNull(6) ? null : reader.GetString(6),
                            IsFavourite = reader.GetBoolean(7),
                            IsInformed = reader.GetBoolean(8),
                            DownloadTimes = reader.GetInt32(9),
                            EpisodeDownloadTimes = reader.GetInt32(10),
                            LastDownloadEpisodeName = reader.GetString(11),
                        });
                    }
                }
            }
            // The list is filled completely before the reader and connection are disposed.
            return list;
        }
    }
}
