/*
 * An Episode holds the ordered image list of one chapter of a Comic and saves it. It plugs into
 * DataModelBase through the overridden hooks: IsFilled is true once any image is present, FillData
 * analyses an EpisodePage for PageUrl, and the before and after hooks raise the analyse events.
 * Save asks GetData for the filled data, and in its callback raises the save events around saving
 * each image in index order. AddImages and the save loop both lock the Images list, so adding and
 * saving do not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Utilities;

namespace ComicDown.Model
{
    public class Episode : DataModelBase
    {
        private bool isDownloading = false;

        public Comic Comic { get; set; }

        private List<Image> _images;
        /// <summary>
        /// Created empty on first read, so callers never see null unless the setter assigns it.
        /// </summary>
        public List<Image> Images
        {
            get
            {
                if (_images == null)
                {
                    _images = new List<Image>();
                }
                return _images;
            }
            set { _images = value; }
        }

        public int Index { get; set; }
        public string Name { get; set; }
        public string FileName
        {
            get
            {
                // Requires Comic to be set, even though only Index and Name are formatted. Index
                // is padded to at least three digits, so Index 7 and Name "abc" give "007_abc",
                // while Index 1234 gives "1234_abc".
                if (Comic == null) throw new Exception("Comic is null!");
                return string.Format("{0:D3}_{1}", Index, Name);
            }
        }
        public Uri PageUrl { get; set; }

        public Episode(Comic comic, Uri url, string name)
        {
            Name = name;
            // Index is taken from the number StringHelper.GetNumber finds in the name; the other
            // constructor takes it explicitly.
            Index = StringHelper.GetNumber(name);
            Comic = comic;
            PageUrl = url;
        }

        public Episode(Comic comic, Uri url, string name, int index)
        {
            Name = name;
            Index = index;
            Comic = comic;
            PageUrl = url;
        }

        public string GetPath()
        {
            return Path.Combine(Comic.GetPath(), FileName);
        }

        public void AddImages(IEnumerable<Image> images)
        {
            lock (Images)
            {
                // An image counts as a duplicate only when an existing one has the same page and a
                // non-null Url equal to its own. If the existing image's Url is null, the new
                // image is always added.
                foreach (Image image in images)
                {
                    //增加一条不相同url的图片地址
                    //为避免重复，只能把网页地址加入判断
                    if (Images.Find(o => UriHelper.EqualPages(o.PageUrl, image.PageUrl) 
                        && (o.Url != null && o.Url.Equals(image.Url))) == null)
                    {
                        Images.Add(image);
                    }
                }
                // Re-sorted after every batch so Images stays in ascending Index order. List.Sort
                // is not stable, so images with the same Index may change places.
                Images.Sort(CompareImage);
            }
        }

        private int CompareImage(Image a, Image b)
        {
            // Sorts ascending by Index: returns 1 when a.Index is larger, -1 when it is smaller
            // and 0 when they are equal, so indexes 3 and 5 give -1.
            if (a.Index != b.Index) {
                return a.Index >= b.Index ? 1 : -1;
            }
            return 0;
        }

        public void Save()
        {
            //防止重复启动
            if (isDownloading) return;
            isDownloading = true;

            //防止下载章节不完整
            //保存最后一次下载的章节信息
            if (Comic.LastDownloadEpisode == null)
            {
                // The comic keeps the highest-indexed episode saved so far. With a last index of
                // 12, saving episode 10 leaves it unchanged, while saving episode 15 replaces it.
                Comic.LastDownloadEpisode = this;
            }
            else if(Comic.LastDownloadEpisode.Index < Index)
            {
                Comic.LastDownloadEpisode = this;
            }

            GetData(delegate(DataModelBase model) {
                if (OnEpisodeSaveStart != null) OnEpisodeSaveStart(this);

                lock (Images)
                {
                    foreach(Image image in Images)
                    {
                        // Handlers are attached to each image just before it saves, and the images
                        // save one after another while the Images lock is held.
                        image.SetEvent(OnImageSaveStart, OnImageSaveEnd);
                        image.Save();
                    }
                }

                if (OnEpisodeSaveEnd != null) OnEpisodeSaveEnd(this);
            });

            //添加完成下载计数
            Comic.EpisodeDownloadTimes += 1;
            
            // Cleared after GetData returns, which allows the next Save call to run.
            isDownloading = false;
        }

        #region Events
        public event EpisodeEvent OnEpisodeSaveStart;
        public event EpisodeEvent OnEpisodeSaveEnd;
        public event EpisodeEvent OnEpisodeAnalyseStart;
        public event EpisodeEvent OnEpisodeAnalyseEnd;
        protected event PageEvent OnAnalysePageStart;
        public event ImageEvent OnImageSaveStart;
        public event ImageEvent OnImageSaveEnd;

        public void SetEvents(
            ImageEvent episode_OnImageSaveStart,
            ImageEvent episode_OnImageSaveEnd,
            PageEvent Page_OnAnalysePageStart,
            EpisodeEvent Episode_OnEpisodeSaveStart
        )
        {
            // Each handler is removed before it is added, so calling this repeatedly with the same
            // handlers subscribes each one only once.
            OnImageSaveStart -= episode_OnImageSaveStart;
            OnImageSaveStart += episode_OnImageSaveStart;

            OnImageSaveEnd -= episode_OnImageSaveEnd;
            OnImageSaveEnd += episode_OnImageSaveEnd;

            OnAnalysePageStart -= Page_OnAnalysePageStart;
            OnAnalysePageStart += Page_OnAnalysePageStart;

            OnEpisodeSaveStart -= Episode_OnEpisodeSaveStart;
            OnEpisodeSaveStart += Episode_OnEpisodeSaveStart;
        }

        public void SetEvents2(EpisodeEvent onEpisodeAnalyseStart, EpisodeEvent onEpisodeAnalyseEnd, ImageEvent onImageSaveStart, ImageEvent onImageSaveEnd)
        {
            this.OnEpisodeAnalyseStart -= onEpisodeAnalyseStart;
            this.OnEpisodeAnalyseStart += onEpisodeAnalyseStart;

            this.OnEpisodeAnalyseEnd -= onEpisodeAnalyseEnd;
            this.OnEpisodeAnalyseEnd += onEpisodeAnalyseEnd;

            this.OnImageSaveStart -= onImageSaveStart;
            this.OnImageSaveStart += onImageSaveStart;

            this.OnImageSaveEnd -= onImageSaveEnd;
            this.OnImageSaveEnd += onImageSaveEnd;
        }
        #endregion

        public override bool IsFilled
        {
            get
            {
                if (Images.Count == 0) return false;
                return true;
            }
        }

        protected override void FillData()
        {
            EpisodePage page = new EpisodePage()
            {
                Episode = this,
                Url = PageUrl,
                Site = Comic.Site,
            };
            page.RunAnalyseNoThread();
        }

        protected override void BeforeFillData()
        {
            if (OnEpisodeAnalyseStart != null) OnEpisodeAnalyseStart(this);
        }

        protected override void AfterFillData()
        {
            if (OnEpisodeAnalyseEnd != null) OnEpisodeAnalyseEnd(this);
        }

        protected override ThreadPool ThreadPool
        {
            get { return ThreadPoolFactory.ThreadPoolForEpisode; }
        }

        protected override object ThreadKey
        {
            // All episodes of one comic return the same Comic as their thread key.
            get { return Comic; }
        }
    }
}
