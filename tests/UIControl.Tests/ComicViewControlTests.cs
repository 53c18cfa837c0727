/*
 * UI tests for ComicViewControl, hosted in a shown form and driven the way a user would drive it.
 * Each instance gets its own empty current directory and points the proxy at a local
 * ComicSitesServer, and any exception raised on the UI thread fails the test in Dispose. SetComic
 * and Bind are followed by a pump of form messages until the cover image loads, because the
 * loading is asynchronous. Clicks go through reflection or PerformClick, and the settings dialog
 * is worked from a timer while it is open. Tests run one at a time because they share the current
 * directory, proxy, Config values and Application events.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ComicDown.Model;
using ComicSites;
using UIControl.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIControl.Tests
{
    /// <summary>
    /// Each test hosts the control in a shown form, in a new temporary current directory, with
    /// the proxy pointed at the comic sites' stand-in.
    /// </summary>
    public class ComicViewControlTests : IDisposable
    {
        /// <summary>
        /// One server serves the whole class from the "sites" folder beside the test assembly. Its
        /// Port feeds the proxy, and its Logs collect what the log entries carry.
        /// </summary>
        private static readonly ComicSitesServer Sites =
            ComicSitesServer.StartOnFreePort(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sites"));
        private readonly Form _form = new Form();
        private readonly ComicViewControl _view;
        private Exception _thrown;

        public ComicViewControlTests()
        {
            // A GUID in "N" format is 32 hex digits with no hyphens, so each test gets a new empty
            // folder, and relative paths resolve inside it.
            string folder = Path.Combine(Path.GetTempPath(), "comics-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            NetworkConfig.SetProxy("127.0.0.1", Sites.Port.ToString(), "", "");
            // Attached before the control is built, so an exception thrown in a UI event handler
            // is recorded here instead of going to the default handling.
            Application.ThreadException += OnThreadException;

            _view = new ComicViewControl();
            _form.Controls.Add(_view);
            // Showing the form makes the children report Visible as true, which the spinner
            // assertions depend on.
            _form.Show();
        }

        public void Dispose()
        {
            // Unhooked first because the event is static and each test creates a new instance. The
            // assert then fails whichever test raised the exception.
            Application.ThreadException -= OnThreadException;
            _form.Dispose();
            Assert.Null(_thrown);
        }

        private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            _thrown = e.Exception;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The true argument searches all descendants, and Single throws when there is no match
            // or more than one, so a renamed or duplicated control fails loudly.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Click(Control control)
        {
            // OnMouseClick is protected, so reflection raises MouseClick as a single left click at
            // (5,5). Handlers wired only to Click would not run this way.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        /// <summary>
        /// Runs a call that binds a comic, then lets the form's messages run, as its message loop
        /// would, until the cover has loaded.
        /// </summary>
        private void Bind(Action bind)
        {
            bool loaded = false;
            var cover = Find<PictureBox>(_view, "pbCover");
            // Subscribed before bind runs, so a load that completes during bind still counts.
            System.ComponentModel.AsyncCompletedEventHandler done = (o, e) => loaded = true;
            cover.LoadCompleted += done;
            bind();
            // DoEvents dispatches pending messages, which is where LoadCompleted is raised. The
            // loop sleeps 10 ms between passes and gives up after 30 seconds, and the assert then
            // fails.
            for (DateTime end = DateTime.Now.AddSeconds(30); !loaded && DateTime.Now < end; System.Threading.Thread.Sleep(10))
            {
                Application.DoEvents();
            }
            cover.LoadCompleted -= done;
            Assert.True(loaded);
        }

        private static Comic NewComic(bool withEpisodes)
        {
            var comic = new Comic("海贼王", new Uri("http://www.comicspot.net/comic/1/"), SystemData.SiteList[0])
            {
                Author = "作者1",
                FinishStatus = "连载中",
                Introduction = "海贼王的简介。",
                CoverImageUri = new Uri("http://www.comicspot.net/pic/cover.png"),
                LastDownloadEpisodeName = "第1话",
            };
            // Without episodes, NewestEpisode stays unset, and the star and bell test expects
            // clicks on such a comic to do nothing.
            if (withEpisodes)
            {
                comic.NewestEpisode = new Episode(comic, new Uri("http://www.comicspot.net/comic/1/2.html"), "第2话");
                comic.AddEpisodes(new[] { comic.NewestEpisode });
            }
            return comic;
        }

        [Fact]
        public void ShowsTheComicAndNestedLoading()
        {
            Comic comic = NewComic(true);
            Bind(() => _view.SetComic(comic));

            Assert.Equal("海贼王", Find<GroupBox>(_view, "gbComicInfo").Text);
            Assert.Equal(comic.CoverImageUri.AbsoluteUri, Find<PictureBox>(_view, "pbCover").ImageLocation);
            var info = Find<Panel>(_view, "pInfo");
            Assert.Equal(new[] { "来  源：漫点", "最近下载：第1话", "最新话：第2话", "状  态：连载中", "作  者：作者1" },
                info.Controls.Cast<Control>().Select(c => c.Text));
            Assert.Equal(comic.PageUrl, info.Controls.OfType<UIControl.Component.InfoLinkLabel>().Single().Link);

            var spinner = Find<PictureBox>(_view, "pbListLoading");
            // Two shows and then hides: the first hide leaves the count at 1 and the spinner
            // visible, and the second hide brings it to 0 and hides it.
            _view.ShowLoading();
            _view.ShowLoading();
            // While loading, the fifth info line keeps only its label.
            Assert.Equal("作  者：", info.Controls[4].Text);
            _view.HideLoading();
            Assert.True(spinner.Visible);
            _view.HideLoading();
            Assert.False(spinner.Visible);
            // An extra hide at zero must not push the count negative, since a single show
            // afterwards makes the spinner visible again.
            _view.HideLoading();
            _view.ShowLoading();
            Assert.True(spinner.Visible);
            _view.HideLoading();
            Assert.False(spinner.Visible);
        }

        [Fact]
        public void StarAndBellFlipTheComicsFlagsRaiseTheirEventsAndLogThem()
        {
            var star = Find<PictureBox>(_view, "pbStar");
            var bell = Find<PictureBox>(_view, "pbInform");
            int favourites = 0, informs = 0;
            _view.OnFavouriteClicked += c => favourites++;
            _view.OnInformClicked += c => informs++;
            // Sites.Logs is shared by all tests, so only entries added after this point are
            // checked.
            int logsBefore = Sites.Logs.Count;

            Comic bare = NewComic(false);
            Bind(() => _view.SetComic(bare));
            Click(star);
            Click(bell);
            Assert.False(bare.IsFavourite || bare.IsInformed);
            Assert.Equal(0, favourites + informs);

            Comic comic = NewComic(true);
            Bind(() => _view.SetComic(comic));
            Click(star);
            Assert.True(comic.IsFavourite);
            // The test expects InitialImage to be shown for the on state and ErrorImage for the
            // off state.
            Assert.Same(star.InitialImage, star.Image);
            Click(bell);
            Assert.True(comic.IsInformed);
            Assert.Same(bell.InitialImage, bell.Image);
            Click(star);
            Assert.False(comic.IsFavourite);
            Assert.Same(star.ErrorImage, star.Image);
            // Turning the star on and then off raises two events; the bell was clicked once.
            Assert.Equal(2, favourites);
            Assert.Equal(1, informs);
            // A fresh comic starts with its flags cleared, as the bare one did, so binding it
            // resets the bell to the off image.
            Bind(() => _view.SetComic(NewComic(true)));
            Assert.Same(bell.ErrorImage, bell.Image);

            Log.SaveAll();
            // Each entry is UTF-8 text in base64, decoded and then joined with "$$$" so that
            // Contains can search across all entries. Fields inside an entry are split by "|||".
            string logs = string.Join("$$$", Sites.Logs.Skip(logsBefore).Select(o => Encoding.UTF8.GetString(Convert.FromBase64String(o))));
            Assert.Contains("set favourite on|||海贼王|||", logs);
            Assert.Contains("set inform on|||海贼王|||", logs);
            Assert.Contains("set favourite off|||海贼王|||", logs);
        }

        [Fact]
        public void StartButtonRaisesItsEventAndFollowsTheDownload()
        {
            var start = Find<Button>(_view, "btnStart");
            int clicks = 0;
            _view.OnStartClicked += () => clicks++;
            Comic comic = NewComic(true);
            Bind(() => _view.SetComic(comic));
            Assert.True(start.Enabled);
            Assert.Equal("开始下载", start.Text);

            // PerformClick only raises the event; the download state is driven separately by
            // BeginDownload and FinishDownload.
            start.PerformClick();
            Assert.Equal(1, clicks);
            _view.BeginDownload();
            Assert.False(start.Enabled);
            Assert.Equal("正在下载海贼王...", start.Text);
            _view.FinishDownload();
            Assert.True(start.Enabled);

            // A comic still downloading with 1 of 2 images done binds with Start disabled. Once
            // FinishedImageCount reaches AllDownloadImageCount, rebinding enables it again.
            comic.IsDownloading = true;
            comic.AllDownloadImageCount = 2;
            comic.FinishedImageCount = 1;
            Bind(_view.Bind);
            Assert.False(start.Enabled);
            comic.FinishedImageCount = 2;
            Bind(_view.Bind);
            Assert.True(start.Enabled);
        }

        /// <summary>
        /// Clicks the settings button and, once the dialog shows, lets the action work it.
        /// </summary>
        private void WithSettings(Action<Settings> action)
        {
            // If the click shows the dialog modally, the ticks run inside its loop every 100 ms
            // while PerformClick waits. Stopping the timer first makes the action run only once,
            // and closing a dialog that is still open lets the click return.
            using (var timer = new Timer() { Interval = 100 })
            {
                timer.Tick += (o, e) =>
                {
                    var dialog = Application.OpenForms.OfType<Settings>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    timer.Stop();
                    action(dialog);
                    if (dialog.Visible) dialog.Close();
                };
                timer.Start();
                Find<Button>(_view, "btnSettings").PerformClick();
            }
        }

        [Fact]
        public void SettingsDialogSavesCancelsAndRefusesABadProxy()
        {
            decimal shown = 0;
            WithSettings(d =>
            {
                Find<NumericUpDown>(d, "nudRetryTimes").Value = 5;
                Find<CheckBox>(d, "cbFolderWithSiteName").Checked = true;
                Find<Button>(d, "btnOK").PerformClick();
            });
            Assert.Equal(5, Config.Retry_Times);
            Assert.True(Config.FolderWithSiteName);

            // Set directly, so the dialog must show 4, and Cancel must discard the 9.
            Config.Retry_Times = 4;
            WithSettings(d =>
            {
                shown = Find<NumericUpDown>(d, "nudRetryTimes").Value;
                Find<NumericUpDown>(d, "nudRetryTimes").Value = 9;
                Find<Button>(d, "btnCancel").PerformClick();
            });
            Assert.Equal(4, shown);
            Assert.Equal(4, Config.Retry_Times);

            IWebProxy proxy = WebRequest.DefaultWebProxy;
            string message = null;
            bool stayedOpen = false;
            WithSettings(d =>
            {
                // Picks index 2 and gives a port that is not a number. OK must then be refused
                // with a message and leave the dialog open, keeping ProxySelectIndex at 0 and the
                // same DefaultWebProxy object.
                Find<ComboBox>(d, "cbProxy").SelectedIndex = 2;
                Find<TextBox>(d, "txtProxyAddress").Text = "127.0.0.1";
                Find<TextBox>(d, "txtProxyPort").Text = "port";
                Find<Button>(d, "btnOK").PerformClick();
                message = Find<Label>(d, "lblMessage").Text;
                stayedOpen = d.Visible;
                // Cancel closes the dialog that OK left open, so WithSettings can return.
                Find<Button>(d, "btnCancel").PerformClick();
            });
            Assert.Equal("服务器地址或端口有误！", message);
            Assert.True(stayedOpen);
            Assert.Equal(0, Config.ProxySelectIndex);
            Assert.Same(proxy, WebRequest.DefaultWebProxy);
        }
    }
}
