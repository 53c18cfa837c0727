using Fizzler.Systems.HtmlAgilityPack;
using System.Collections.Generic;

namespace ComicDown.Model
{
    /// <summary>
    /// Parser for the first site. Every picture has an image page of its own, linked from
    /// div.pages of the episode page, the first one being the episode page itself.
    /// </summary>
    public class ComicPotAnalyzer : SelectorAnalyzer
    {
        public ComicPotAnalyzer()
        {
            IndexLinks = "div.index a[href]";
            NextLink = "div.pager a.next";
            ComicLinks = "ul.comics li > a";
            EpisodeLinks = "ul.chapters a";
            Author = "div.info span.author";
            Status = "div.info span.status";
            Introduction = "div.info div.intro";
            Cover = "div.info img.cover";
            Picture = "img#picture";
        }

        /// <summary>
        /// Pictures are numbered from 1 in the order their image pages are linked.
        /// </summary>
        public override List<Image> GetImages(Page page)
        {
            var list = new List<Image>();
            foreach (var node in page.HtmlDocument.DocumentNode.QuerySelectorAll("div.pages a"))
            {
                var uri = GetLink(page, node, "href");
                if (!list.Exists(o => o.PageUrl.Equals(uri)))
                    list.Add(new Image(((EpisodePage)page).Episode, list.Count + 1, uri));
            }
            return list;
        }
    }
}
