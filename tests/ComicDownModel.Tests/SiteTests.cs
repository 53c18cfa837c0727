/*
 * Runs the site analyzers and the download pipeline against ComicSitesServer. It covers
 * catalogues, details, picture files, the merged and paged comic lists, stopping a download, cover
 * caching and watching for new episodes. Comic.GetData is asynchronous, so Fill blocks until its
 * callback fires. Downloads are judged finished when TestPlace.WaitForPools finds every pool idle,
 * and only then are the folders listed.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ComicDown.Model;
using Xunit;

namespace ComicDownModel.Tests
{
    public class SiteTests : TestPlace
    {
        /// <summary>
        /// Fill blocks for up to 30 s until GetData calls back, and fails the test if it never
        /// does.
        /// </summary>
        private static Comic Fill(Comic comic)
        {
            var filled = new ManualResetEvent(false);
            comic.GetData(o => filled.Set());
            Assert.True(filled.WaitOne(30000));
            return comic;
        }

        [Fact]
        public void EachSiteGivesItsCatalogueDetailsAndPictures()
        {
            foreach (Site site in SystemData.SiteList)
            {
                site.LoadComics();
                // Every built-in site is expected to list exactly two comics from the served
                // pages.
                WaitUntil(() => site.Comics.Count == 2);

                Comic comic = Fill(site.Comics[0]);
                Assert.StartsWith("作者", comic.Author);
                Assert.False(string.IsNullOrEmpty(comic.FinishStatus), site.Name);
                Assert.Equal(comic.Name + "的简介。", comic.Introduction);
                Assert.Equal(new Uri(site.Url, "pic/cover.png"), comic.CoverImageUri);
                Assert.Equal(2, comic.Episodes.Count);
                Assert.StartsWith("第2话", comic.Newest);

                int ended = 0;
                comic.OnImageSaveEnd += o => Interlocked.Increment(ref ended);
                comic.Save();
                WaitForPools();
                // Two episodes of two pictures each give four files. The paths are relative and
                // sorted, so the per-episode folders put each episode's 001 and 002 together.
                Assert.Equal(new[] { "001.png", "002.png", "001.png", "002.png" },
                    FilesUnder(comic.GetPath()).Select(Path.GetFileName));
                Assert.True(comic.IsDownloadDone, site.Name);
                Assert.Equal(1, comic.DownloadTimes);

                // A second save tells each picture's end once more, not once per save so far.
                comic.Save();
                WaitForPools();
                // Four pictures saved twice give 4 + 4 = 8. If each save added its handler again,
                // the second save would report 8 on its own, for 12 in total.
                Assert.Equal(8, ended);
            }
        }

        [Fact]
        public void ListAndComicPagesAreReadWhereAddressesShareAPrefixOrALinkIsMissing()
        {
            var dm5 = new Site("动漫屋", "http://www.dm5.com/", new Dm5Analyzer(), System.Text.Encoding.UTF8);
            // The analysis runs on the calling thread, so the names can be asserted right after it
            // returns.
            new PageAlphaBet { Url = new Uri("http://www.dm5.com/Class.aspx?id=2"), Site = dm5 }.RunAnalyseNoThread();
            Assert.Equal(new[] { "浪客剑心", "犬夜叉" }, dm5.GetComicNameList());

            var bengou = SystemData.SiteList.Single(o => o.Name == "笨狗漫画");
            Comic comic = Fill(new Comic("银魂", new Uri("http://www.bengou.com/comic/yinhun/"), bengou));
            Assert.Equal("作者2", comic.Author);
            // The bengou page is expected to give no finish status, which leaves the property
            // null, not empty.
            Assert.Null(comic.FinishStatus);
            Assert.Equal("银魂的简介。", comic.Introduction);
        }

        [Fact]
        public void AllSitesMergeIntoTheComicList()
        {
            SystemData.ComicList = new ComicList();
            SystemData.RefreshComicListFromSource();
            // 14 is the total of comics listed by all the built-in sites' served pages together.
            WaitUntil(() => SystemData.ComicList.Count == 14);
            Assert.Contains("犬夜叉", SystemData.ComicList.GetComicNameList());
        }

        [Fact]
        public void ServerListIsReadPageByPageUntilItEnds()
        {
            SystemData.ComicList = new ComicList();
            int done = 0;
            // The comic server's list1_6.php returns list.txt three lines per page (ListPageSize),
            // so if each line is one comic, seven comics come as pages 0, 1 and 2 with 3, 3 and 1
            // lines.
            SystemData.RefreshComicList(() => Interlocked.Increment(ref done));
            WaitUntil(() => done > 0);
            // The pause gives a second, unwanted callback time to show up before done is checked
            // to be exactly 1.
            System.Threading.Thread.Sleep(500);

            Assert.Equal(1, done);
            Assert.Equal(7, SystemData.ComicList.Count);
            var comic = SystemData.ComicList.Single(o => o.Name == "雏蜂");
            Assert.Equal("cf", comic.Name.PinYinName);
            Assert.Equal("有妖气", comic.Site.Name);

            // A list that cannot be fetched ends too.
            NetworkConfig.SetProxy("127.0.0.1", "1", "", "");
            // The proxy is left pointing at port 1 when this test ends; TestPlace's constructor
            // resets it for the next test.
            SystemData.RefreshComicList(() => Interlocked.Increment(ref done));
            WaitUntil(() => done == 2);
        }

        [Fact]
        public void StopLeavesTheRestOfADownloadInTheFoldersAsSet()
        {
            // These settings put every picture in one folder named "name[site]" and add the
            // episode to each file name, as the path and pattern asserts below expect.
            Config.CreateFolderPerEpisode = false;
            Config.FolderWithSiteName = true;
            var site = SystemData.SiteList.Single(o => o.Name == "Veryim");
            Comic comic = Fill(new Comic("进击的巨人", new Uri("http://www.veryim.com/manhua/31/"), site));
            var gate = new ManualResetEvent(false);
            int started = 0;
            // Each picture that starts blocks on the gate, so the test can call Stop while the
            // rest are still queued.
            comic.OnImageSaveStart += o => { Interlocked.Increment(ref started); gate.WaitOne(); };

            comic.Save();
            var pool = ThreadPoolFactory.ThreadPoolForImageDownload;
            // The wait lasts until all four pictures are either started and blocked or waiting in
            // the pool, so Stop always meets queued work.
            WaitUntil(() => started > 0 && started + pool.WaitingCount == 4);
            ThreadPoolFactory.Stop(comic);
            gate.Set();
            WaitForPools();

            Assert.Equal(Path.Combine(Folder, "进击的巨人[Veryim]"), comic.GetPath());
            var files = FilesUnder(comic.GetPath());
            // Only the pictures that had started are expected to be written; the queued ones are
            // dropped, which leaves fewer than four files.
            Assert.Equal(started, files.Length);
            Assert.True(started < 4);
            Assert.All(files, o => Assert.Matches(@"^00\d_第\d话_00\d\.png$", o));
        }

        [Fact]
        public void CoverIsFetchedOnceThenReadFromDisk()
        {
            var comic = new Comic("海贼王", new Uri("http://www.comicspot.net/comic/1/"), SystemData.SiteList[0])
            {
                CoverImageUri = new Uri("http://www.comicspot.net/pic/cover.png")
            };
            string file = Path.Combine(Folder, "covers", "海贼王_cover.png");

            // The first read is expected to return the remote address and start a fetch into
            // covers/<name>_cover.png. Later reads are expected to return the local file once it
            // has content.
            Assert.Equal(comic.CoverImageUri.AbsoluteUri, comic.CoverImagePath);
            WaitUntil(() => File.Exists(file) && new FileInfo(file).Length > 0);
            Assert.Equal(file, comic.CoverImagePath);
        }

        [Fact]
        public void WatchCallsBackWhenThePageGainsAnEpisode()
        {
            string root = Path.Combine(Folder, "sites");
            // The served pages are copied to a folder of the test's own, with a second server on
            // it, so the page edited below leaves the shared SitesFolder untouched.
            foreach (string file in Directory.GetFiles(SitesFolder, "*", SearchOption.AllDirectories))
            {
                string copy = root + file.Substring(SitesFolder.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            var server = ComicSites.ComicSitesServer.StartOnFreePort(root);
            NetworkConfig.SetProxy("127.0.0.1", server.Port.ToString(), "", "");
            Comic comic = Fill(new Comic("海贼王", new Uri("http://www.comicspot.net/comic/1/"), SystemData.SiteList[0]));
            try
            {
                int called = 0;
                // For 2.5 s with the page unchanged the callback is expected not to fire; adding a
                // third episode link is then expected to trigger it and to update Newest and
                // Episodes.
                comic.StartInform(1, isDownload => Interlocked.Increment(ref called), true);
                System.Threading.Thread.Sleep(2500);
                Assert.Equal(0, called);

                string page = Path.Combine(root, "www.comicspot.net", "comic", "1", "index.html");
                File.WriteAllText(page, File.ReadAllText(page).Replace("</ul>", "<li><a href=\"3.html\">第3话</a></li></ul>"));
                WaitUntil(() => called > 0);
                Assert.Equal("第3话", comic.Newest);
                Assert.Equal(3, comic.Episodes.Count);
            }
            finally
            {
                // Watching is stopped before the second server is shut down, and this runs even
                // when an assert fails.
                comic.StopInform();
                server.Stop();
            }
        }
    }
}
