/*
 * Collects usage and error records in a static queue and sends them in batches to Config.LogUrl.
 * Each Add wraps its argument in a LogItem and enqueues it under a lock. Once the queue holds
 * SyncLogSaveAmount items, a Save is queued on a private ThreadPool. Save drains the queue, joins
 * the records with "$$$", encodes the result with CryptHelper and posts it as the form field "v"
 * through StreamHelper. SaveAll waits for queued saves to finish, then sends whatever is left.
 */
using ComicDown;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Utilities;

namespace ComicDown.Model
{
    public static class Log
    {
        public static int SyncLogSaveAmount = Config.LogBufferAmount;

        /// <summary>
        /// 限制上传速率为15KB/s
        /// </summary>
        public const int LogSpeedLimit = 15 * 1024;

        public static void Add(string action)
        {
            Add(new ActionLog(action));
        }

        public static void Add(Episode episode)
        {
            Add(new EpisodeLog(episode));
        }

        public static void Add(Image image)
        {
            Add(new ImageLog(image));
        }

        public static void Add(Exception e)
        {
            Add(new ErrorLog(e));
        }

        /// <summary>
        /// Only the Favourite and Inform types make a record; any other LogType is ignored.
        /// </summary>
        public static void Add(Comic c, LogType lt)
        {
            switch (lt)
            {
                case LogType.Favourite:
                    Add(new FavouriteLog(c));
                    break;
                case LogType.Inform:
                    Add(new InformLog(c));
                    break;
            }
        }

        private static ThreadPool ThreadPool = new ThreadPool(1, 1);
        private static Queue<LogItem> _logs = new Queue<LogItem>();

        /// <summary>
        /// For comics in this list, the log items leave out the cover address and the introduction.
        /// </summary>
        internal static List<Comic> LoggedComics = new List<Comic>();

        private static void Add(LogItem item)
        {
            lock (_logs)
            {
                _logs.Enqueue(item);
            }
            SyncSave();
        }

        public static void SaveLocal(Exception e)
        {
            var errorLog = new ErrorLog(e);
            var text = CryptHelper.Encode(errorLog.ToString());

            // The file name is the local time to the second, so a second error in the same second
            // replaces the first file.
            var tempFile = Path.Combine(Environment.CurrentDirectory, DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss")) + ".log";
            File.WriteAllText(tempFile, text);
        }

        private static void SyncSave()
        {
            if (_logs.Count >= SyncLogSaveAmount)
            {
                // Exceptions from a background save are caught and discarded, so a failed send is
                // not reported.
                ThreadPool.Add(o =>
                {
                    try
                    {
                        Save();
                    }
                    catch (Exception) { }
                });
            }
        }

        public static void Save()
        {
            if (_logs.Count <= 0)
            {
                return;
            }
            var sList = new List<string>();
            string s;
            lock (_logs)
            {
                while (_logs.Count > 0)
                {
                    // Items are turned into text while the lock is held, so records added in the
                    // meantime wait for the next save.
                    sList.Add(_logs.Dequeue().ToString());
                }
            }

            s = string.Join("$$$", sList.ToArray());
            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            s = CryptHelper.Encode(s);
            SaveEncoded(s);
        }

        public static void SaveEncoded(string data)
        {
            string postData = "v=" + UriHelper.Encode(data);
            using (var wc = new System.Net.WebClient())
            {
                //Set Header.
                wc.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                using (var stream = wc.OpenWrite(Config.LogUrl, "post"))
                {
                    StreamHelper.WriteInLimitSpeed(stream, LogSpeedLimit, Encoding.ASCII.GetBytes(postData));
                }
            }
        }

        public static void SaveAll()
        {
            // Polls every 500 ms until the pool has nothing running or waiting, so its batches are
            // sent before the final Save.
            while (ThreadPool.RunningCount > 0 || ThreadPool.WaitingCount > 0)
            {
                System.Threading.Thread.Sleep(500);
            }
            Save();
        }
    }
}
