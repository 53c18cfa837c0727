using ComicDown.Model;

namespace Utilities
{
    /// <summary>
    /// Settings kept as text in the key/value table of the local database, so they last across
    /// runs. A missing or unreadable value gives the default.
    /// </summary>
    public static class ConfigHelper
    {
        public static SQLite SQL
        {
            get { return SQLite.Instance; }
        }

        public static string GetConfig(string key, string defaultValue)
        {
            string value = SQL.GetConfig(key);
            return value ?? defaultValue;
        }

        public static int GetConfig(string key, int defaultValue)
        {
            int value;
            return int.TryParse(SQL.GetConfig(key), out value) ? value : defaultValue;
        }

        public static bool GetConfig(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(SQL.GetConfig(key), out value) ? value : defaultValue;
        }

        public static void SetConfig(string key, string value)
        {
            SQL.SetConfig(key, value);
        }
    }
}
