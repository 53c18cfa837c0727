/*
 * Checks ComicList's merging, ordering, searching and filtering, then a round trip of
 * SystemData.ComicList through the SQLite store, then Config's defaults and setters. Each test
 * starts in a fresh folder from TestPlace, so the database and settings begin unset. The second
 * and third tests replace SystemData.ComicList, which is process-wide state. The tests only assert
 * results; how ComicList sorts, matches pinyin or stores rows is left to the model.
 */
using System;
using System.Linq;
using ComicDown.Model;
using Xunit;

namespace ComicDownModel.Tests
{
    public class ComicListTests : TestPlace
    {
        /// <summary>
        /// Counts Update calls, so the test can tell how many notifications one AddRange sends.
        /// </summary>
        private class CountingObserver : ComicDown.Model.IObserver<IObservable>
        {
            public int Count;
            public void Update(IObservable obj) { Count++; }
        }

        /// <summary>
        /// Every comic made here belongs to the first built-in site, and its address is the comic
        /// path plus the given page, so equal pages give equal addresses.
        /// </summary>
        private static Comic NewComic(string name, string page)
        {
            return new Comic(name, new Uri("http://www.comicspot.net/comic/" + page + "/"), SystemData.SiteList[0]);
        }

        [Fact]
        public void FindsAndListsByNameOrPinyin()
        {
            var observer = new CountingObserver();
            var list = new ComicList();
            list.Attach(observer);
            // The fourth comic repeats the first one's name and address; the test expects it to be
            // merged away and the whole range to notify once.
            list.AddRange(new[]
            {
                NewComic("海贼王", "1"),
                new Comic("火影忍者", new Uri("http://www.comicspot.net/comic/2/"), SystemData.SiteList[0]) { IsFavourite = true },
                NewComic("Bleach", "3"),
                NewComic("海贼王", "1"),
            });
            // Bleach becomes the only comic that has downloads and is not a favourite, which is
            // what the common-list assert further down depends on.
            list.Find(o => o.Name == "Bleach").DownloadTimes = 2;

            Assert.Equal(1, observer.Count);
            Assert.Equal(new[] { "Bleach", "火影忍者", "海贼王" }, list.GetComicNameList());
            // "hzw" is the pinyin initials of 海贼王, while "忍者" is part of the Chinese name itself,
            // so both kinds of search are covered.
            Assert.Equal(new[] { "海贼王" }, list.FindAll("hzw").GetComicNameList());
            Assert.Equal(new[] { "火影忍者" }, list.FindAll("忍者").GetComicNameList());
            // An empty filter is expected to give back the same list object, not a copy.
            Assert.Same(list, list.FindAll(""));
            Assert.Equal(new[] { "火影忍者" }, list.GetMarkedList().GetComicNameList());
            Assert.Equal(new[] { "Bleach" }, list.GetCommonList().GetComicNameList());

            // With a null analyzer the site is used only as a container of names; its FindAll is
            // expected to match pinyin initials case-insensitively ("HY") and the start of a Latin
            // name ("Blea").
            var site = new Site("测试", "http://www.comicspot.net/", null);
            site.AddComics(list);
            Assert.Equal(new[] { "火影忍者" }, site.FindAll("HY"));
            Assert.Equal(new[] { "Bleach" }, site.FindAll("Blea"));
        }

        [Fact]
        public void ComicListSurvivesTheDatabase()
        {
            var comic = NewComic("海贼王", "1");
            comic.Author = "作者1";
            comic.CoverImageUri = new Uri("http://www.comicspot.net/pic/cover.png");
            comic.IsFavourite = true;
            comic.DownloadTimes = 3;
            comic.LastDownloadEpisodeName = "第2话";
            SystemData.ComicList = new ComicList(new[] { comic, NewComic("Bleach", "3") });

            // The write is not awaited, so the test polls the database until both rows are there
            // before it clears the list and reloads it.
            SystemData.UpdateComicListToSQLite();
            WaitUntil(() => SQLite.Instance.GetComics().Count() == 2);
            SystemData.ComicList = new ComicList();
            SystemData.InitComicList();

            // The reloaded comic is a new object, so each field is compared one by one. The site
            // is expected to resolve to the same SiteList instance, and the comic whose author was
            // never set is expected to read back a null author.
            var read = SystemData.ComicList.Single(o => o.Name == "海贼王");
            Assert.Equal("hzw", read.Name.PinYinName);
            Assert.Same(SystemData.SiteList[0], read.Site);
            Assert.Equal(comic.PageUrl, read.PageUrl);
            Assert.Equal(comic.CoverImageUri, read.CoverImageUri);
            Assert.Equal("作者1", read.Author);
            Assert.True(read.IsFavourite);
            Assert.Equal(3, read.DownloadTimes);
            Assert.Equal("第2话", read.LastDownloadEpisodeName);
            Assert.Null(SystemData.ComicList.Single(o => o.Name == "Bleach").Author);
        }

        [Fact]
        public void SettingsKeepWhatIsSet()
        {
            // In a fresh folder the expected defaults are 3 retries, one folder per episode, and
            // the current directory as the base path.
            Assert.Equal(3, Config.Retry_Times);
            Assert.True(Config.CreateFolderPerEpisode);
            Assert.Equal(Folder, Config.BasePath);

            Config.Retry_Times = 7;
            Config.CreateFolderPerEpisode = false;
            Config.ConnectionSpeedLimit = 1024;
            Config.LastComicOrder = Order.Desc;
            Assert.Equal(7, Config.Retry_Times);
            Assert.False(Config.CreateFolderPerEpisode);
            // Setting a connection limit of 1024 is expected to give a per-thread limit of 512.
            Assert.Equal(512, Config.ThreadConnectionSpeedLimit);
            Assert.Equal(Order.Desc, Config.LastComicOrder);

            SystemData.ComicList = new ComicList(new[] { NewComic("海贼王", "1"), NewComic("Bleach", "3") });
            // For the final assert to hold, index 1 has to be 海贼王, so the test relies on the list
            // keeping Bleach ahead of it, as in the first test. After the list is replaced, the
            // selection is expected to be the equal comic in the new list, not the old object.
            Config.LastSelectedComic = SystemData.ComicList[1];
            SystemData.ComicList = new ComicList(new[] { NewComic("Bleach", "3"), NewComic("海贼王", "1") });
            Assert.Same(SystemData.ComicList.Single(o => o.Name == "海贼王"), Config.LastSelectedComic);
        }
    }
}
