using System;
using System.IO;
using System.Net;
using System.Threading;
using Utilities;

namespace ComicDown.Model
{
    /// <summary>
    /// One picture of an episode. Its address is read from its image page unless the analyzer
    /// already gave it; Save downloads it on the image download pool.
    /// </summary>
    public class Image : DataModelBase
    {
        public Episode Episode { get; set; }
        public int Index { get; set; }
        public Uri PageUrl { get; set; }
        public Uri Url { get; set; }

        /// <summary>
        /// Guards the download counters, which pool threads of every comic change.
        /// </summary>
        private static readonly object _counterLock = new object();

        private ImageEvent _onSaveStart;
        private ImageEvent _onSaveEnd;

        public Image(Episode episode, int index, Uri pageUrl)
        {
            Episode = episode;
            Index = index;
            PageUrl = pageUrl;
        }

        public void SetEvent(ImageEvent start, ImageEvent end)
        {
            _onSaveStart = start;
            _onSaveEnd = end;
        }

        /// <summary>
        /// Counts the picture as downloading at once, then downloads it once its address is known.
        /// </summary>
        public void Save()
        {
            Comic comic = Episode.Comic;
            lock (_counterLock)
            {
                SystemStatus.AllDownloadImageCount++;
                SystemStatus.DownloadingImageCount++;
                comic.AllDownloadImageCount++;
                comic.DownloadingImageCount++;
            }

            GetData(o => ThreadPoolFactory.ThreadPoolForImageDownload.Add(comic, p =>
            {
                if (_onSaveStart != null) _onSaveStart(this);
                try
                {
                    Download();
                }
                catch (Exception) { }
                finally
                {
                    lock (_counterLock)
                    {
                        SystemStatus.DownloadingImageCount--;
                        comic.DownloadingImageCount--;
                        comic.FinishedImageCount++;
                    }
                }
                if (_onSaveEnd != null) _onSaveEnd(this);
            }));
        }

        /// <summary>
        /// Into the episode's folder as "001.jpg", or into the comic's folder as
        /// "001_Name_001.jpg" when episodes get no folder of their own.
        /// </summary>
        private void Download()
        {
            string name = string.Format("{0:D3}{1}", Index, Path.GetExtension(Url.AbsolutePath));
            string folder = Episode.GetPath();
            if (!Config.CreateFolderPerEpisode)
            {
                folder = Episode.Comic.GetPath();
                name = Episode.FileName + "_" + name;
            }
            Directory.CreateDirectory(folder);

            var wc = new WebClient();
            wc.Headers[HttpRequestHeader.Referer] = PageUrl.AbsoluteUri;
            byte[] data = wc.DownloadData(Url);

            using (var stream = File.Create(Path.Combine(folder, name)))
            {
                if (Config.ConnectionSpeedLimitNotCheck)
                    stream.Write(data, 0, data.Length);
                else
                    StreamHelper.WriteInLimitSpeed(stream, (int)(Config.ThreadConnectionSpeedLimit * 1024), data);
            }
        }

        public override bool IsFilled
        {
            get { return Url != null; }
        }

        protected override void FillData()
        {
            Interlocked.Increment(ref SystemStatus.AnalyseingImageCount);
            var page = new ImagePage() { Url = PageUrl, Image = this, Site = Episode.Comic.Site };
            page.RunAnalyseNoThread();
            Interlocked.Decrement(ref SystemStatus.AnalyseingImageCount);
        }

        protected override ThreadPool ThreadPool
        {
            get { return ThreadPoolFactory.ThreadPoolForImageAnalyze; }
        }

        protected override object ThreadKey
        {
            get { return Episode.Comic; }
        }
    }
}
