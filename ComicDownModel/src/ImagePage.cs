/*
 * Asks the site's analyzer for the page's image, and counts as loaded once that image has a URL.
 */
using HtmlAgilityPack;
using Fizzler.Systems.HtmlAgilityPack;
namespace ComicDown.Model
{
	public class ImagePage: Page
	{
		public Image Image { get; set; }
		protected override void AnalysePage ()
		{
			this.Image = this.Site.Analyzer.GetImage (this);
		}
		protected override bool IsLoaded {
			get {
				return this.Image != null && this.Image.Url != null;
			}
		}
	}
}
