/*
 * Base of every test class. Before each test it creates a new temporary folder, makes it the
 * current directory and points the proxy at one ComicSitesServer that serves the built sites
 * folder. That server is started once for the whole run. The assembly attribute turns off parallel
 * runs, because tests share the process-wide current directory, the Config and SystemData state
 * and that server's Logs. WaitUntil and WaitForPools are the polling waits the tests use for
 * asynchronous work.
 */
using System;
using System.IO;
using System.Linq;
using ComicDown.Model;
using ComicSites;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ComicDownModel.Tests
{
    /// <summary>
    /// Each test runs in a new temporary current directory, which holds Config's database and
    /// paths, with the proxy pointed at the comic sites' stand-in.
    /// </summary>
    public abstract class TestPlace
    {
        public static readonly string SitesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites");
        /// <summary>
        /// Started when TestPlace is first used, on a port found free at that moment, and kept
        /// running for the rest of the run.
        /// </summary>
        protected static readonly ComicSitesServer Sites = ComicSitesServer.StartOnFreePort(SitesFolder);
        protected readonly string Folder;

        protected TestPlace()
        {
            // A GUID in the name means no test sees another test's files or database.
            Folder = Path.Combine(Path.GetTempPath(), "comics-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
            // The proxy is set again on every test because some tests move it to another port.
            NetworkConfig.SetProxy("127.0.0.1", Sites.Port.ToString(), "", "");
        }

        /// <summary>
        /// The condition is polled every 100 ms and the test fails with "timed out" once the given
        /// number of seconds has passed. A condition that is already true returns at once.
        /// </summary>
        public static void WaitUntil(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Waits until the download pools have nothing running or waiting.
        /// </summary>
        public static void WaitForPools()
        {
            var pools = new[] { ThreadPoolFactory.ThreadPoolForComic, ThreadPoolFactory.ThreadPoolForEpisode,
                ThreadPoolFactory.ThreadPoolForImageAnalyze, ThreadPoolFactory.ThreadPoolForImageDownload };
            // The short pause gives work that was just handed over time to appear in the pools'
            // running or waiting counts, which would otherwise read as idle.
            System.Threading.Thread.Sleep(300);
            WaitUntil(() => pools.All(o => o.RunningCount + o.WaitingCount == 0));
        }

        public static string[] FilesUnder(string folder)
        {
            // The folder path plus one separator is cut off each file's path, which gives sorted
            // relative paths such as "sub\001.png".
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(o => o.Substring(folder.Length + 1)).OrderBy(o => o).ToArray();
        }
    }
}
