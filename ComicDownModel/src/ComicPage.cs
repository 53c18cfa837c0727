/*
 * Fills a page's Comic with the episodes and details found by the site's analyzer, and counts the
 * page as loaded once both are present.
 */
namespace ComicDown.Model
{
    public class ComicPage : Page
    {
        public Comic Comic { get; set; }

        protected override void AnalysePage()
        {
            // Episodes go into the current Comic before FillComic's result is assigned to the
            // property.
            Comic.AddEpisodes(Site.Analyzer.GetEpisodes(this));
            Comic = Site.Analyzer.FillComic(this);
        }

        protected override bool IsLoaded
        {
            // Loaded needs at least one episode and a non-empty author.
            get { return Comic.Episodes.Count != 0 && !string.IsNullOrEmpty(Comic.Author); }
        }
    }
}
