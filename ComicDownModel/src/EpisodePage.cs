/*
 * Analysis adds the site analyzer's images for this page to its Episode, which must be set first;
 * the page counts as loaded once that episode holds any image.
 */
namespace ComicDown.Model
{
    public class EpisodePage : Page
    {
        public Episode Episode { get; set; }

        protected override void AnalysePage()
        {
            Episode.AddImages(Site.Analyzer.GetImages(this));
        }
        protected override bool IsLoaded
        {
            get { return Episode.Images.Count > 0; }
        }
    }
}
