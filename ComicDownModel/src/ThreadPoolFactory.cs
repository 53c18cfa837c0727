/*
 * Holds the pools shared by the download stages and lets a caller cancel work in all of them. Stop
 * passes a key to each pool and StopAll stops everything, both by walking AllPools in a fixed
 * order. Reading AllPools goes through the getters, so stopping also creates any pool not yet
 * made. The comic pool takes Config.Page_ThreadLimit as its first constructor argument, the
 * episode and image-analysis pools take it as their second, and the download pool takes
 * Config.Image_ThreadLimit as its second.
 */
using Utilities;
using System.Collections.Generic;
using System.Threading;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace ComicDown.Model
{
    /// <summary>
    /// Lazily created shared pools, one for each stage: comic, episode, image analysis and image
    /// download. Each is made once, also when pool threads first ask for it at the same time.
    /// </summary>
    public static class ThreadPoolFactory
    {
        private static ThreadPool _threadPoolForComic;
        public static ThreadPool ThreadPoolForComic
        {
            // MethodImplOptions.Synchronized on a static getter locks on the class's Type object
            // for the whole call.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (_threadPoolForComic == null)
                {
                    _threadPoolForComic = new ThreadPool(Config.Page_ThreadLimit, 1);
                }
                return _threadPoolForComic;
            }
        }

        private static ThreadPool _threadPoolForEpisode;
        public static ThreadPool ThreadPoolForEpisode
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (_threadPoolForEpisode == null)
                {
                    _threadPoolForEpisode = new ThreadPool(1, Config.Page_ThreadLimit);
                }
                return _threadPoolForEpisode;
            }
        }

        private static ThreadPool _threadPoolForImageAnalyze;
        public static ThreadPool ThreadPoolForImageAnalyze
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (_threadPoolForImageAnalyze == null)
                {
                    _threadPoolForImageAnalyze = new ThreadPool(1, Config.Page_ThreadLimit);
                }
                return _threadPoolForImageAnalyze;
            }
        }

        private static ThreadPool _threadPoolForImageDownload;
        public static ThreadPool ThreadPoolForImageDownload
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (_threadPoolForImageDownload == null)
                {
                    _threadPoolForImageDownload = new ThreadPool(1, Config.Image_ThreadLimit);
                }
                return _threadPoolForImageDownload;
            }
        }

        /// <summary>
        /// Yields the pools in the order comic, episode, image analysis, image download, calling
        /// each getter in turn.
        /// </summary>
        private static IEnumerable<ThreadPool> AllPools
        {
            get
            {
                yield return ThreadPoolForComic;
                yield return ThreadPoolForEpisode;
                yield return ThreadPoolForImageAnalyze;
                yield return ThreadPoolForImageDownload;
            }
        }

        /// <summary>
        /// Hands the same key to every pool's Stop; what the key matches is decided by ThreadPool.
        /// </summary>
        public static void Stop(object key)
        {
            foreach (var o in AllPools)
            {
                o.Stop(key);
            }
        }

        public static void StopAll()
        {
            foreach (var o in AllPools)
            {
                o.StopAll();
            }
        }
    }
}
