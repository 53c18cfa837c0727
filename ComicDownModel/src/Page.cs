using System;
using System.Net;
using System.Text;
using HtmlAgilityPack;

namespace ComicDown.Model
{
    /// <summary>
    /// A web page that is fetched, parsed and handed to its analysis once.
    /// </summary>
    public abstract class Page
    {
        public Uri Url { get; set; }
        public Uri ReferUrl { get; set; }
        public Site Site { get; set; }

        private Encoding _encoding;
        /// <summary>
        /// The page's own encoding, else its site's.
        /// </summary>
        public Encoding Encoding
        {
            get { return _encoding ?? Site.Encoding; }
            set { _encoding = value; }
        }

        public string Content { get; protected set; }
        public HtmlDocument HtmlDocument { get; protected set; }

        protected abstract void AnalysePage();
        protected abstract bool IsLoaded { get; }

        /// <summary>
        /// Runs the analysis on a background thread.
        /// </summary>
        public void RunAnalyse()
        {
            Thread.Run(RunAnalyseNoThread);
        }

        /// <summary>
        /// Fetches, parses and analyses the page on the calling thread. A fetch or analysis that
        /// fails is tried again, up to Config.Retry_Times more times, unless the page already
        /// counts as loaded; an analysis that ran through is never run again.
        /// </summary>
        public void RunAnalyseNoThread()
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    Content = Encoding.GetString(GetData());
                    LoadHtml();
                    AnalysePage();
                    return;
                }
                catch (Exception)
                {
                    if (IsLoaded || i >= Config.Retry_Times) return;
                }
            }
        }

        /// <summary>
        /// Fetches Url, telling the site which page led here.
        /// </summary>
        protected virtual byte[] GetData()
        {
            var wc = new WebClient();
            if (ReferUrl != null) wc.Headers[HttpRequestHeader.Referer] = ReferUrl.AbsoluteUri;
            return wc.DownloadData(Url);
        }

        protected virtual void LoadHtml()
        {
            HtmlDocument = new HtmlDocument();
            HtmlDocument.LoadHtml(Content);
        }
    }
}
