namespace ComicDown.Model
{
    /// <summary>
    /// One page of a site's comic list. Its comics go to the site, then the next page, if any,
    /// is run.
    /// </summary>
    public class PageAlphaBet : PageComicList
    {
        public string BasePath { get; set; }

        protected override void AnalysePage()
        {
            base.AnalysePage();
            PageAlphaBet next = Site.Analyzer.GetAlphaBetNextPage(this);
            if (next != null) next.RunAnalyseNoThread();
        }
    }
}
