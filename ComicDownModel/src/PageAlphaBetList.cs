namespace ComicDown.Model
{
    /// <summary>
    /// A site's home page: each index page found on it is run in turn.
    /// </summary>
    public class PageAlphaBetList : Page
    {
        public string BasePath { get; set; }

        protected override void AnalysePage()
        {
            foreach (PageAlphaBet page in Site.Analyzer.GetAlphaBetPages(this))
            {
                page.RunAnalyseNoThread();
            }
        }

        protected override bool IsLoaded
        {
            get { return false; }
        }
    }
}
