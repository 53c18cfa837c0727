/*
 * Static application settings. Most properties read and write one named setting through
 * ConfigHelper, passing a default for when it is absent. Every value is stored as text from
 * ToString, so enums, numbers, booleans and versions are parsed back on each read. The other
 * properties are fixed constants: the program version, the server host, the endpoint addresses
 * built from that host, and folders under the current directory. UniqueKey is the only value
 * cached in a static field, and LastSelectedComic stores a hash code that it maps back through
 * SystemData.ComicList.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Utilities;

namespace ComicDown.Model
{
    public static class Config
    {
        #region properties
        /// <summary>
        /// Returns the stored folder only while it still exists. Otherwise the setting is rewritten
        /// to the current directory, so a deleted or moved folder is replaced on the next read
        /// rather than returned.
        /// </summary>
        public static string BasePath 
        {
            get 
            {
                string path = ConfigHelper.GetConfig("BasePath", Environment.CurrentDirectory);
                if(Directory.Exists(path)) return path;
                ConfigHelper.SetConfig("BasePath", Environment.CurrentDirectory);
                return Environment.CurrentDirectory;
            }
            set { ConfigHelper.SetConfig("BasePath", value); }
        }

        /// <summary>
        /// Built from the current directory, not from BasePath, so changing BasePath does not move
        /// the covers folder.
        /// </summary>
        public static string CoverBasePath
        {
            get { return Path.Combine(Environment.CurrentDirectory, "covers"); }
        }

        public static Order Order {
            // Parsing ignores case, so a stored "asc" reads back as Order.Asc, while stored text
            // that names no Order member makes Enum.Parse throw.
            get { return (Order)Enum.Parse(typeof(Order), ConfigHelper.GetConfig("Order", Order.Asc.ToString()), true); }
            set { ConfigHelper.SetConfig("Order", value.ToString()); }
        }
        public static int Page_ThreadLimit
        {
            get { return ConfigHelper.GetConfig("Page_ThreadLimit", 5); }
            set { ConfigHelper.SetConfig("Page_ThreadLimit", value.ToString()); }
        }

        public static int Image_ThreadLimit
        {
            get { return ConfigHelper.GetConfig("Image_ThreadLimit", 2); }
            set { ConfigHelper.SetConfig("Image_ThreadLimit", value.ToString()); }
        }
        public static int Retry_Times
        {
            get { return ConfigHelper.GetConfig("Retry_Times", 3); }
            set { ConfigHelper.SetConfig("Retry_Times", value.ToString()); }
        }
        public static bool CreateFolderPerEpisode
        {
            get { return ConfigHelper.GetConfig("CreateFolderPerEpisode", true); }
            set { ConfigHelper.SetConfig("CreateFolderPerEpisode", value.ToString()); }
        }

        public static string LastComicName
        {
            get
            {
                return ConfigHelper.GetConfig("LastComicName", "");
            }
            set
            {
                ConfigHelper.SetConfig("LastComicName", value);
            }
        }

        public static Order LastComicOrder
        {
            get
            {
                return (Order)Enum.Parse(typeof(Order), ConfigHelper.GetConfig("LastComicOrder", Order.Asc.ToString()), true);
            }
            set
            {
                ConfigHelper.SetConfig("LastComicOrder", value.ToString());
            }
        }
        public static Order LastEpisodeOrder
        {
            get
            {
                return (Order)Enum.Parse(typeof(Order), ConfigHelper.GetConfig("LastEpisodeOrder", Order.Asc.ToString()), true);
            }
            set
            {
                ConfigHelper.SetConfig("LastEpisodeOrder", value.ToString());
            }
        }

        /// <summary>
        /// Cache for UniqueKey; an empty string means it has not been computed yet.
        /// </summary>
        private static string _uniqueKey = string.Empty;
        public static string UniqueKey
        {
            get
            {
                // Computed once per process by joining the CPU code and the disk code. If both are
                // empty a fixed placeholder is used, so the field is never left empty after the
                // first read.
                if (!string.IsNullOrEmpty(_uniqueKey)) return _uniqueKey;
                
                _uniqueKey = MachineCodeHelper.GetCpuCode() + MachineCodeHelper.GetHardiskCode();
                if (string.IsNullOrEmpty(_uniqueKey)) _uniqueKey = "Unkown";

                return _uniqueKey;
            }
        }

        public static Version Version
        {
            get
            {
                // A new Version is built on every read, and its four-part text form goes into
                // SoftWindowUrl and FormTitle.
                return new Version("1.6.1.0");
            }
        }

        public static string Host 
        {
            // Ends with a slash, so each endpoint below appends a bare file name to it.
            get { return "http://comic-server.example/"; }
        }

        public static string VersionUrl 
        {
            get { return Host + "v.php"; }
        }

        public static string LogUrl 
        {
            get { return Host + "log1_5.php"; }
        }

        public static string ListUrl
        {
            get { return Host + "list1_6.php"; }
        }

        public static string TestConnectionUrl 
        {
            get { return string.Concat(Host, "status.html"); }
        }

        public static string SoftWindowUrl
        {
            get 
            {
                // The bgcolor value is the HTML form of the system control colour with its first
                // character removed by Substring(1). The userkey value is UniqueKey, which runs
                // the hardware lookup on its first use.
                return string.Format("{0}softwindow.php?bgcolor={1}&userkey={2}&version={3}", 
                    Host, 
                    ColorHelper.ToHtmlColor(SystemColors.Control).Substring(1),
                    UniqueKey,
                    Version
                    );
            }
        }

        public static int LogBufferAmount 
        {
            get { return 10; }
        }

        public static string FormTitle 
        {
            get { return string.Format("漫画下载器 {0} - Comic-Server.Example", Version); }
        }

        public static string DBPath
        {
            get { return Path.Combine(Environment.CurrentDirectory, "Data"); }
        }

        public static Version DBVersion
        {
            get 
            {
                string config = ConfigHelper.GetConfig("DBVersion", "1.0.0.0");
                return new Version(config); 
            }
            set 
            {
                ConfigHelper.SetConfig("DBVersion", value.ToString()); 
            }
        }

        public static Comic LastSelectedComic
        {
            get
            {
                // Stored as a hash code rather than a name. The getter returns the first comic in
                // SystemData.ComicList whose GetHashCode equals it, or null when none does, so it
                // finds the same comic in a later run only if that comic's hash code is the same
                // then.
                int hashCode = ConfigHelper.GetConfig("LastComicHashCode", 0);

                return SystemData.ComicList.FirstOrDefault(o => o.GetHashCode() == hashCode);
            }
            set
            {
                // Setting null keeps the previously stored hash code.
                if (value == null) return;
                ConfigHelper.SetConfig("LastComicHashCode", value.GetHashCode().ToString());
            }
        }

        public static SelectType LastComicListRadio
        {
            get
            {
                // Parsed case-insensitively like Order, with SelectType.All as the default.
                return (SelectType)Enum.Parse(typeof(SelectType), ConfigHelper.GetConfig("LastComicListRadio", SelectType.All.ToString()), true);
            }
            set 
            {
                ConfigHelper.SetConfig("LastComicListRadio", value.ToString());
            }
        }

        public static int ProxySelectIndex
        {
            get { return ConfigHelper.GetConfig("ProxySelectIndex", 0); }
            set { ConfigHelper.SetConfig("ProxySelectIndex", value.ToString()); }
        }

        public static string ProxyAddress
        {
            get { return ConfigHelper.GetConfig("ProxyAddress", ""); }
            set { ConfigHelper.SetConfig("ProxyAddress", value); }
        }

        public static string ProxyPort
        {
            get { return ConfigHelper.GetConfig("ProxyPort", ""); }
            set { ConfigHelper.SetConfig("ProxyPort", value); }
        }

        public static string ProxyUsername
        {
            get { return ConfigHelper.GetConfig("ProxyUsername", ""); }
            set { ConfigHelper.SetConfig("ProxyUsername", value); }
        }

        public static string ProxyPassword
        {
            get { return ConfigHelper.GetConfig("ProxyPassword", ""); }
            set { ConfigHelper.SetConfig("ProxyPassword", value); }
        }

        public static decimal ThreadConnectionSpeedLimit
        {
            // Splits the total limit evenly over the image threads. With the defaults, 2048 / 2 =
            // 1024, and 2048 / 3 gives a fractional decimal rather than a truncated integer. An
            // Image_ThreadLimit of 0 makes this division throw DivideByZeroException.
            get { return ConnectionSpeedLimit / Image_ThreadLimit; }
        }

        public static decimal ConnectionSpeedLimit
        {
            // The default 2048 is an int converted to decimal, and the value is written back with
            // decimal.ToString.
            get { return ConfigHelper.GetConfig("ConnectionSpeedLimit", 2048); }
            set { ConfigHelper.SetConfig("ConnectionSpeedLimit", value.ToString()); }
        }

        public static bool ConnectionSpeedLimitNotCheck
        {
            get { return ConfigHelper.GetConfig("ConnectionSpeedLimitNotCheck", true); }
            set { ConfigHelper.SetConfig("ConnectionSpeedLimitNotCheck", value.ToString()); }
        }

        public static bool PromptWhileDownloadDone
        {
            get { return ConfigHelper.GetConfig("PromptWhileDownloadDone", true); }
            set { ConfigHelper.SetConfig("PromptWhileDownloadDone", value.ToString()); }
        }

        public static bool FolderWithSiteName
        {
            get { return ConfigHelper.GetConfig("FolderWithSiteName", false); }
            set { ConfigHelper.SetConfig("FolderWithSiteName", value.ToString()); }
        }

        public static string WebBrowserDefaultValue
        {
            get
            {
                // A fixed HTML fragment returned as is; it is not read from settings.
                return "<div style='text-align:left;margin-bottom:5px;'>有什么意见和建议，请到我的博客留言。</div>\r\n<div style='text-align:right;'>我的博客：<a href='http://blog.example/'>http://blog.example</a></div>";
            }
        }
        #endregion
    }
}
