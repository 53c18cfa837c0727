/*
 * Shows one comic's details in a user control and forwards the user's actions on it to the host.
 * SetComic stores the comic and Bind copies its fields into the group box title, cover, info
 * labels and the star and subscribe icons. The icon click handlers flip a flag on the stored
 * comic, swap the icon, raise an event and log the action. The start button only raises
 * OnStartClicked; BeginDownload and FinishDownload then set its state. ShowLoading and HideLoading
 * keep a counter so the spinner stays up until every load has ended.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using ComicDown.Model;
using UIControl.Component;

namespace UIControl.Controls
{
    public partial class ComicViewControl : UserControl
    {
        /// <summary>
        /// One settings dialog is created with the control and reused on each settings click rather
        /// than built anew.
        /// </summary>
        Settings Settings = new Settings();

        #region Loading...
        /// <summary>
        /// Number of ShowLoading calls not yet matched by HideLoading; it never goes below zero.
        /// </summary>
        private int loadingCount = 0;

        /// <summary>
        /// Each call adds one to the counter and brings the spinner above the cover. It then binds
        /// a placeholder comic with empty fields so the old comic's details are cleared while
        /// loading.
        /// </summary>
        public void ShowLoading()
        {
            loadingCount++;
            pbListLoading.Visible = true;
            pbListLoading.BringToFront();
            pbCover.Image = pbCover.InitialImage;
            SetComic(new Comic("", new Uri("http://author-blog.example/"), new Site("", "http://author-blog.example/", null)) { Name = "", Author = "", FinishStatus = "", Introduction = "" });
        }

        /// <summary>
        /// Hides the spinner only when the counter returns to zero. For example, two ShowLoading
        /// calls and one HideLoading leave the count at 1, so the spinner stays visible. An extra
        /// call at zero keeps the count at zero and just hides it again.
        /// </summary>
        public void HideLoading()
        {
            if (loadingCount > 0)
                loadingCount--;

            if (loadingCount != 0)
                return;

            pbListLoading.Visible = false;
        }
        #endregion

        #region Comic Render
        /// <summary>
        /// Each info label is created lazily on first access. Each get also copies the current
        /// comic's value into it, so reading the property refreshes it.
        /// </summary>
        protected InfoLabel _label_author;
        public InfoLabel LabelAuthor
        {
            get
            {
                if (null == _label_author)
                {
                    _label_author = CreateLabel("作  者：");
                }

                if (null != _comic)
                    _label_author.Content = _comic.Author;

                return _label_author;
            }
        }

        protected InfoLabel _label_status;
        public InfoLabel LabelStatus
        {
            get
            {
                if (null == _label_status)
                {
                    _label_status = CreateLabel("状  态：");
                }

                if (null != _comic)
                    _label_status.Content = _comic.FinishStatus;

                return _label_status;
            }
        }

        protected InfoLabel _label_latest;
        public InfoLabel LabelLatest
        {
            get
            {
                if (null == _label_latest)
                {
                    _label_latest = CreateLabel("最新话：");
                }

                if (null != _comic)
                    _label_latest.Content = _comic.Newest;

                return _label_latest;
            }
        }

        protected InfoLabel _label_lastdownload;
        public InfoLabel LabelLastDownload
        {
            get
            {
                if (null == _label_lastdownload)
                {
                    _label_lastdownload = CreateLabel("最近下载：");
                }

                if (null != _comic)
                    _label_lastdownload.Content = _comic.LastDownloadEpisodeName;

                return _label_lastdownload;
            }
        }
        /// <summary>
        /// Same lazy pattern as the plain labels, but it shows the site's name and links to the
        /// comic's page.
        /// </summary>
        protected InfoLinkLabel _label_source;
        public InfoLinkLabel LabelSource
        {
            get
            {
                if (null == _label_source)
                {
                    _label_source = CreateLinkLabel("来  源：");
                }

                if (null != _comic)
                {
                    _label_source.Content = _comic.Site.Name;
                    _label_source.Link = _comic.PageUrl;
                }

                return _label_source;
            }
        }

        /// <summary>
        /// Returns an empty string when no comic is set, so the tooltip code can fall back to its
        /// "no introduction" text.
        /// </summary>
        public string Introduction
        {
            get
            {
                if (null != _comic)
                    return _comic.Introduction;
                else
                    return string.Empty;

            }
        }

        /// <summary>
        /// The star box's InitialImage and ErrorImage act as the on and off pictures: InitialImage
        /// for a favourite, ErrorImage otherwise or when no comic is set.
        /// </summary>
        public System.Drawing.Image FavouriteImage
        {
            get
            {
                if (null != _comic)
                    return _comic.IsFavourite ? pbStar.InitialImage : pbStar.ErrorImage;
                else
                    return pbStar.ErrorImage;
            }
        }

        private Comic _comic;
        public Comic Comic
        {
            get { return _comic; }
        }
        /// <summary>
        /// Replaces the shown comic and rebinds at once. Passing null keeps the old display,
        /// because Bind returns early.
        /// </summary>
        public void SetComic(Comic comic)
        {
            _comic = comic;
            Bind();
        }

        /// <summary>
        /// Does nothing when no comic is set. Otherwise it refreshes every field from _comic and
        /// sets the start button to match the comic's download state: busy only while a download
        /// runs.
        /// </summary>
        public void Bind()
        {
            if (null == _comic)
                return;

            gbComicInfo.Text = _comic.Name;

            this.pbCover.ImageLocation = _comic.CoverImagePath;

            LabelAuthor.Content = _comic.Author;
            LabelStatus.Content = _comic.FinishStatus;
            LabelLatest.Content = _comic.Newest;
            LabelLastDownload.Content = _comic.LastDownloadEpisodeName;
            LabelSource.Content = _comic.Site.Name;
            LabelSource.Link = _comic.PageUrl;

            pbStar.Image = FavouriteImage;
            pbInform.Image = _comic.IsInformed ? pbInform.InitialImage : pbInform.ErrorImage;

            if (_comic.IsDownloadDone || !_comic.IsDownloading)
                FinishDownload();
            else
                BeginDownload();

        }

        /// <summary>
        /// With DockStyle.Top, the last control added is placed at the top. Adding in reverse order
        /// therefore shows author first and source last.
        /// </summary>
        protected void InitTexts()
        {
            pInfo.Controls.Add(LabelSource);
            pInfo.Controls.Add(LabelLastDownload);
            pInfo.Controls.Add(LabelLatest);
            pInfo.Controls.Add(LabelStatus);
            pInfo.Controls.Add(LabelAuthor);
        }
        #endregion

        #region Helper
        /// <summary>
        /// All info labels dock to the top of pInfo, so they stack in the order set by InitTexts.
        /// </summary>
        protected InfoLabel CreateLabel(string text)
        {
            InfoLabel lblInfo = new InfoLabel(text);
            lblInfo.Dock = DockStyle.Top;

            return lblInfo;
        }

        protected InfoLinkLabel CreateLinkLabel(string text)
        {
            InfoLinkLabel lblInfo = new InfoLinkLabel(text);
            lblInfo.Dock = DockStyle.Top;

            return lblInfo;
        }
        #endregion

        /// <summary>
        /// The designer controls must exist before InitImages and InitTexts use pbCover,
        /// pbListLoading and pInfo.
        /// </summary>
        public ComicViewControl()
        {
            InitializeComponent();

            InitImages();
            InitTexts();
        }

        protected void InitImages()
        {
            pbCover.Image = pbCover.InitialImage;
            pbListLoading.BringToFront();
        }

        #region ToolTip
        /// <summary>
        /// Inserts a CRLF before every 25th character of a line so long text wraps in the tooltip.
        /// A CR or LF in the text resets the count. For a 30-character text with no breaks, the
        /// break goes before character 25, giving lines of 25 and 5. An empty or null text shows
        /// nothing.
        /// </summary>
        private void ToolTipIntro(string intro, Control control, Point point)
        {
            if (string.IsNullOrEmpty(intro)) return;

            int len = intro.Length;
            int last = 0;
            int cur = 0;
            while (last < len)
            {
                if (intro[last] == 0x0d || intro[last] == 0x0a)
                    cur = 0;

                if (cur == 25)
                {
                    // After inserting, the index skips the two new characters and the length is
                    // refreshed, so the loop goes on over the longer string.
                    intro = intro.Substring(0, last) + "\r\n" + intro.Substring(last);
                    last += 2;
                    cur = 0;
                    len = intro.Length;
                }

                last++;
                cur++;
            }

            ttIntro.Show(intro, this, point);
        }

        /// <summary>
        /// Places the tooltip just below the info icon: pInfoButton's location plus the icon's
        /// offset, with the icon's height added to Y.
        /// </summary>
        private void pbInfo_MouseEnter(object sender, EventArgs e)
        {
            string intro = Introduction;
            if (string.IsNullOrEmpty(intro)) intro = "没有简介";

            Point point = new Point(this.pInfoButton.Location.X, this.pInfoButton.Location.Y);
            point.X += this.pbInfo.Location.X;
            point.Y += this.pbInfo.Location.Y + pbInfo.Height;

            ToolTipIntro(intro, this, point);
        }

        private void pbInfo_MouseLeave(object sender, EventArgs e)
        {
            ttIntro.Hide(this);
        }
        #endregion

        #region Favourite Event
        public delegate void OnFavouriteClickEvent(Comic comic);
        public event OnFavouriteClickEvent OnFavouriteClicked;
        /// <summary>
        /// The position is worked out as for the info icon; for the star it comes to (133+19,
        /// 12+0+20) = (152, 32). While no comic is set, the tooltip shows a loading text instead of
        /// the favourite state.
        /// </summary>
        private void pbStar_MouseEnter(object sender, EventArgs e)
        {
            Point point = new Point(this.pInfoButton.Location.X, this.pInfoButton.Location.Y);
            point.X += this.pbStar.Location.X;
            point.Y += this.pbStar.Location.Y + pbStar.Height;

            if (null != _comic)
                ToolTipIntro(_comic.IsFavourite ? "已收藏" : "未收藏", this, point);
            else
                ToolTipIntro("载入中...", this, point);
        }

        private void pbStar_MouseLeave(object sender, EventArgs e)
        {
            ttIntro.Hide(this);
        }

        /// <summary>
        /// Does nothing when no comic is set or it has no episodes. Otherwise it flips IsFavourite,
        /// swaps the icon to match, notifies any subscriber and logs a favourite entry.
        /// </summary>
        private void pbStar_MouseClick(object sender, MouseEventArgs e)
        {
            if (null == _comic || _comic.Episodes.Count == 0) return;

            if (_comic.IsFavourite)
            {
                pbStar.Image = pbStar.ErrorImage;
                _comic.IsFavourite = false;
            }
            else
            {
                pbStar.Image = pbStar.InitialImage;
                _comic.IsFavourite = true;
            }

            if (null != OnFavouriteClicked)
                OnFavouriteClicked(_comic);

            Log.Add(_comic, LogType.Favourite);
        }
        #endregion

        #region Informed Event
        public delegate void OnInformClickEvent(Comic comic);
        public event OnInformClickEvent OnInformClicked;
        /// <summary>
        /// Works like the star click, but for IsInformed and the subscribe icon, and logs an inform
        /// entry.
        /// </summary>
        private void pbInform_MouseClick(object sender, MouseEventArgs e)
        {
            if (null == _comic || _comic.Episodes.Count == 0) return;

            if (_comic.IsInformed)
            {
                pbInform.Image = pbInform.ErrorImage;
                _comic.IsInformed = false;
            }
            else
            {
                pbInform.Image = pbInform.InitialImage;
                _comic.IsInformed = true;
            }

            if (null != OnInformClicked)
                OnInformClicked(_comic);
            Log.Add(_comic, LogType.Inform);
        }

        /// <summary>
        /// Clears the subscribe state and icon from outside the control without raising
        /// OnInformClicked or logging.
        /// </summary>
        public void UnSelectpbInform()
        {
            pbInform.Image = pbInform.ErrorImage;
            _comic.IsInformed = false;
        }

        private void pbInform_MouseEnter(object sender, EventArgs e)
        {
            Point point = new Point(this.pInfoButton.Location.X, this.pInfoButton.Location.Y);
            point.X += this.pbInform.Location.X;
            point.Y += this.pbInform.Location.Y + pbInform.Height;

            if (null != _comic)
                ToolTipIntro(_comic.IsInformed ? "已订阅" : "未订阅", this, point);
            else
                ToolTipIntro("载入中...", this, point);
        }

        private void pbInform_MouseLeave(object sender, EventArgs e)
        {
            ttIntro.Hide(this);
        }
        #endregion

        /// <summary>
        /// Warns instead of opening when no comic is selected or its download folder does not exist
        /// yet. Otherwise it hands the folder path to the shell, which opens it.
        /// </summary>
        private void btnFolder_Click(object sender, EventArgs e)
        {
            Log.Add("click folder button");
            if (null == _comic)
            {
                MessageBox.Show(this, "没有选中漫画！", "出错了", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!System.IO.Directory.Exists(_comic.GetPath()))
            {
                MessageBox.Show(this, string.Format("{0}还没有被下载过！", _comic.Name), "出错了", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            System.Diagnostics.Process.Start(_comic.GetPath());
        }

        /// <summary>
        /// ShowDialog is skipped while the shared dialog is already visible, so a second click
        /// cannot open it again.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            Log.Add("click settings button");
            if (!Settings.Visible)
                Settings.ShowDialog(this);
        }

        #region OnStartClickEvent
        public delegate void OnStartClickEvent();
        public event OnStartClickEvent OnStartClicked;
        /// <summary>
        /// The control does not change its own button here; the host reacts to OnStartClicked and
        /// calls BeginDownload when a download starts.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            Log.Add("click start button");
            if (null != OnStartClicked)
                OnStartClicked();
        }

        public delegate void ThreadDelegate();
        /// <summary>
        /// Runs through Invoke so it can be called from a download thread; the button changes then
        /// happen on the UI thread. It disables the button and shows the comic's name in its text.
        /// </summary>
        public void BeginDownload()
        {
            this.Invoke(new ThreadDelegate(() =>
            {
                btnStart.Enabled = false;
                btnStart.Text = string.Format("正在下载{0}...", _comic.Name);
            }));
        }

        /// <summary>
        /// Also marshalled through Invoke; it enables the button again and restores its default
        /// text.
        /// </summary>
        public void FinishDownload()
        {
            this.Invoke(new ThreadDelegate(() =>
            {
                btnStart.Enabled = true;
                btnStart.Text = "开始下载";
            }));
        }
        #endregion

        private void llWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Log.Add("click blog link");
            UriHelper.GoTo("http://author-blog.example/");
        }
    }
}
