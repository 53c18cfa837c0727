using HtmlAgilityPack;
using Fizzler.Systems.HtmlAgilityPack;
using System.Collections.Generic;

namespace ComicDown.Model
{
    /// <summary>
    /// Parser for the sixth site. Its comic lists are lists of covers whose links carry the name
    /// in their title, the link right after the current page's number is the next page, and an
    /// episode page shows all its pictures at once in div.pics, each address in data-src, so it
    /// has no image pages.
    /// </summary>
    public class VeryimAnalyzer : SelectorAnalyzer
    {
        public VeryimAnalyzer()
        {
            IndexLinks = "div.nav a[href^='/list/']";
            NextLink = "div.paging > b + a";
            ComicLinks = "ul.covers li > a[title]";
            EpisodeLinks = "div.chapters a[href]";
            Author = "dl.detail dd.author";
            Status = "dl.detail dd.status";
            Introduction = "div.summary";
            Cover = "div.cover > img";
        }

        protected override string GetComicName(HtmlNode link)
        {
            return HtmlEntity.DeEntitize(link.Attributes["title"].Value);
        }

        public override List<Image> GetImages(Page page)
        {
            var list = new List<Image>();
            foreach (var node in page.HtmlDocument.DocumentNode.QuerySelectorAll("div.pics img[data-src]"))
            {
                var uri = GetLink(page, node, "data-src");
                list.Add(new Image(((EpisodePage)page).Episode, list.Count + 1, page.Url) { Url = uri });
            }
            return list;
        }
    }
}
