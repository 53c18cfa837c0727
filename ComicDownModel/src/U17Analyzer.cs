/*
 * Reads one comic site's pages with CSS selectors. GetAlphaBetPages starts from a fixed listing
 * page, and GetAlphaBetNextPage follows the pager from there. GetComics, GetEpisodes and FillComic
 * read listing and comic pages, and GetEpisodes also sets the comic's NewestEpisode. GetImages and
 * GetImage read an episode's image pages. Each method expects the Page subtype it casts to.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using Fizzler.Systems.HtmlAgilityPack;
using Utilities;
using System.Linq;
namespace ComicDown.Model
{
	public class U17Analyzer : IAnalyzer
	{
		#region IAnalyzer implementation
		
		public List<PageAlphaBet> GetAlphaBetPages (Page page)
		{
			List<PageAlphaBet> list = new List<PageAlphaBet>();
			// The page must be a PageAlphaBetList. Any other type makes the cast null, and reading
			// BasePath then throws.
			list.Add (new PageAlphaBet (){ BasePath = (page as PageAlphaBetList).BasePath, Encoding =  page.Site.Encoding, Url = new Uri ("http://www.u17.com/comic_list/le!_th99_gr99_ca99_ss99_ob0_m0_p1.html") ,Site = page.Site});
			return list;
		}
		
		public PageAlphaBet GetAlphaBetNextPage (Page page)
		{
			
			// This is the link right after the current pager entry, and null means this is the
			// last page.
			HtmlNode next = page.HtmlDocument.DocumentNode.QuerySelector ("div.www_page > span.current + a");
			if (next == null)
				return null;
			string uri = next.Attributes ["href"].Value;
			uri = UriHelper.Clear (uri);
			uri = UriHelper.Combine (page.Url.AbsoluteUri, uri);
			return new PageAlphaBet (){ BasePath = (page as PageAlphaBet).BasePath, Encoding =  page.Site.Encoding, Url =new Uri(uri) ,Site = page.Site};
		}
		
		/// <summary>
		/// Skips blank names, links repeated on this page, and names the site already holds.
		/// </summary>
		public List<Comic> GetComics (Page page)
		{
			var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll ("div.show_list div.comic_img a.img_name");
			List<Comic> list = new List<Comic> ();
			foreach (var node in nodes) {
				string url = node.Attributes["href"].Value;
				string name =node.InnerText;
				if (string.IsNullOrEmpty (name.Trim ()))
					continue ;
				url = UriHelper.Clear(url);
				url = UriHelper.Combine (page.Url.AbsoluteUri, url);
				Uri name_uri = new Uri (url);
				if (list.Any (o => UriHelper.EqualPages (name_uri,o.PageUrl)))
					continue;
				name =  name.Trim ();
				name = FileHelper.ClearFileName(name);
				// Matches by cleaned name only, not by page.
				if (page.Site.Comics.Find (o => o.Name.Name.Equals(name) )!= null)
					continue;
				Comic comic = new Comic (name,name_uri,page.Site);
				list.Add (comic);
			}
			return list;
		}
		
		/// <summary>
		/// Adds one episode for each ol that holds a link: the URL comes from the link, the name
		/// from the whole item and the index from the number in the link text. A URL already taken
		/// is dropped. A repeated name gets a suffix, so three items named A become A, A_1 and A_2.
		/// The highest index seen becomes the comic's NewestEpisode, and the first one wins a tie.
		/// </summary>
		public List<Episode> GetEpisodes (Page page)
		{
			var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll ("div.show_comic_chapter_list ol");
			List<Episode> list = new List<Episode> ();
			int newestIndex =- 1;
			foreach (var node in nodes) {
				var anchor = node.QuerySelector ("a");	
				if (anchor != null) {
					var url = anchor.Attributes ["href"].Value;
					var name = node.InnerText;
					url = UriHelper.Combine (page.Url.AbsoluteUri, url);
					Uri name_uri = new Uri (url);
					name = name.Trim ();
					name = FileHelper.ClearFileName(name);
					int index = anchor.InnerText.GetNumber();
					Episode episode = new Episode(((page as ComicPage).Comic),name_uri,name, index);
					Episode find;
					find = list.Find (o => UriHelper.EqualPages(episode.PageUrl,o.PageUrl));
					if (find == null){
						find = list.Find (o => o.Name.Equals(episode.Name));
						string baseName = episode.Name;
						int suffix = 1;
						while(find!=null){
							episode.Name = string.Format("{0}_{1}",baseName,suffix++);
							find = list.Find (o => o.Name.Equals(episode.Name));
						}
						list.Add (episode);
						if (episode.Index > newestIndex) {
							newestIndex = episode.Index;
							(page as ComicPage).Comic.NewestEpisode=episode;
						}
					}
				}					
			}
			return list;
		}
		
		public Comic FillComic (Page page)
		{
			ComicPage comicPage = (page as ComicPage);
			var node = page.HtmlDocument.DocumentNode.QuerySelector ("div.show_comic_author_info ol:first-child a span");
			if (node != null)
				comicPage.Comic.Author = node.InnerText;
			node = page.HtmlDocument.DocumentNode.QuerySelector ("div.line.show_comic_shuxing ol.bg_none span");
			if (node != null) {
				comicPage.Comic.FinishStatus = node.InnerText;
			}
			node = page.HtmlDocument.DocumentNode.QuerySelector ("div.show_message_info");
			if (node != null) {
				// InnerText keeps markup text as written, so literal <br> and &nbsp; are turned
				// into line breaks and spaces here.
				string str = node.InnerText.Replace("<br>","\r\n").Replace("&nbsp;"," ");
				comicPage.Comic.Introduction = str;
			}
			node = page.HtmlDocument.DocumentNode.QuerySelector ("div.show_comic_photo ol:first-child img");
			// A cover URI that is already set is kept, so only the first one found is stored.
			if (comicPage.Comic.CoverImageUri == null && node != null) {
				var uri = node.Attributes ["src"].Value;
				comicPage.Comic.CoverImageUri = new Uri (UriHelper.Combine (page.Url.AbsoluteUri, uri));
			}
			return comicPage.Comic;
		}
		
		public List<Image> GetImages (Page page)
		{
			var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll ("#comicShow option");
			string c = page.HtmlDocument.DocumentNode.QuerySelector ("#c").Attributes["value"].Value;
			string m = page.HtmlDocument.DocumentNode.QuerySelector ("#m").Attributes["value"].Value;
			List<Image> list = new List<Image> ();
			foreach (var node in nodes) {
				var v = node.Attributes ["value"].Value;
				string host = UriHelper.GetHost (page.Url.ToString());
				// Example: c 12, m 3 and option value 5 give host/comic_show/c12_m3_i5.html. The
				// image number comes from the text of the option's next sibling.
				var url = string.Format("{0}/comic_show/c{1}_m{2}_i{3}.html",host, c ,m ,v);
				var name = node.NextSibling.InnerText;
				Uri uri_imagepage = new Uri (url);
				// Repeats are found by exact Uri equality.
				if (list.Any (o => o.PageUrl.Equals (uri_imagepage)))
					continue;
				var image = new Image (((page as EpisodePage).Episode),StringHelper.GetNumber (name),uri_imagepage);
				list.Add (image);
			}
			return list;
		}
		
		/// <summary>
		/// Sets the URL on the page's existing Image. Without the img node the Image is left as it
		/// is, so ImagePage.IsLoaded stays false if it had no URL.
		/// </summary>
		public Image GetImage (Page page)
		{
			var node = page.HtmlDocument.DocumentNode.QuerySelector ("img#cur_pic");
			if (node != null) {
				string src = node.Attributes ["src"].Value;
				src = UriHelper.Combine (page.Url.AbsoluteUri, src);
				(page as ImagePage).Image.Url = new Uri (src);
			}
			return (page as ImagePage).Image;
		}
		#endregion
	}
}
