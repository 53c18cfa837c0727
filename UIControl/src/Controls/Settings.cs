using System;
using System.Net;
using System.Windows.Forms;
using ComicDown.Model;

namespace UIControl.Controls
{
    /// <summary>
    /// Edits the settings the model reads: folders, threads, retries, speed limit and proxy. OK
    /// applies the proxy and saves everything; a proxy address that NetworkConfig refuses is told
    /// on the dialog, which stays open. Cancel saves nothing and puts back a proxy that a
    /// connection test changed.
    /// </summary>
    public partial class Settings : Form
    {
        private IWebProxy _proxyBeforeTest;
        private bool _tested;

        public Settings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog is reused, so each showing reads the settings anew.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible) return;

            txtBasePath.Text = Config.BasePath;
            nudPageThreads.Value = Config.Page_ThreadLimit;
            nudImageThreads.Value = Config.Image_ThreadLimit;
            nudRetryTimes.Value = Config.Retry_Times;
            cbCreateFolderPerEpisode.Checked = Config.CreateFolderPerEpisode;
            cbFolderWithSiteName.Checked = Config.FolderWithSiteName;
            cbPromptWhileDownloadDone.Checked = Config.PromptWhileDownloadDone;
            nudSpeedLimit.Value = Config.ConnectionSpeedLimit;
            cbNoSpeedLimit.Checked = Config.ConnectionSpeedLimitNotCheck;
            cbProxy.SelectedIndex = Config.ProxySelectIndex;
            txtProxyAddress.Text = Config.ProxyAddress;
            txtProxyPort.Text = Config.ProxyPort;
            txtProxyUsername.Text = Config.ProxyUsername;
            txtProxyPassword.Text = Config.ProxyPassword;
            lblMessage.Text = string.Empty;
            _tested = false;
        }

        /// <summary>
        /// Applies the proxy as entered, in NetworkConfig's order: none, the system's, the given
        /// one. A proxy that NetworkConfig refuses is told on the dialog and gives false.
        /// </summary>
        private bool ApplyProxy()
        {
            try
            {
                switch (cbProxy.SelectedIndex)
                {
                    case 0:
                        NetworkConfig.SetProxyToNull();
                        break;
                    case 1:
                        NetworkConfig.SetProxyAsSystemProxy();
                        break;
                    default:
                        NetworkConfig.SetProxy(txtProxyAddress.Text, txtProxyPort.Text, txtProxyUsername.Text, txtProxyPassword.Text);
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                lblMessage.Text = ex.Message;
                return false;
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            if (!_tested) _proxyBeforeTest = WebRequest.DefaultWebProxy;
            if (!ApplyProxy()) return;
            _tested = true;
            lblMessage.Text = "正在测试...";
            NetworkConfig.TestConnection((o, args) =>
            {
                lblMessage.Text = args.Error == null ? "连接成功" : "连接失败：" + args.Error.Message;
            });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ApplyProxy()) return;

            Config.BasePath = txtBasePath.Text;
            Config.Page_ThreadLimit = (int)nudPageThreads.Value;
            Config.Image_ThreadLimit = (int)nudImageThreads.Value;
            Config.Retry_Times = (int)nudRetryTimes.Value;
            Config.CreateFolderPerEpisode = cbCreateFolderPerEpisode.Checked;
            Config.FolderWithSiteName = cbFolderWithSiteName.Checked;
            Config.PromptWhileDownloadDone = cbPromptWhileDownloadDone.Checked;
            Config.ConnectionSpeedLimit = nudSpeedLimit.Value;
            Config.ConnectionSpeedLimitNotCheck = cbNoSpeedLimit.Checked;
            Config.ProxySelectIndex = cbProxy.SelectedIndex;
            Config.ProxyAddress = txtProxyAddress.Text;
            Config.ProxyPort = txtProxyPort.Text;
            Config.ProxyUsername = txtProxyUsername.Text;
            Config.ProxyPassword = txtProxyPassword.Text;
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK && _tested) WebRequest.DefaultWebProxy = _proxyBeforeTest;
        }
    }
}
