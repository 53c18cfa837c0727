using Fizzler.Systems.HtmlAgilityPack;
using System;
using System.Collections.Generic;
using Utilities;

namespace ComicDown.Model
{
    /// <summary>
    /// Parser for the fourth site. An episode is a run of numbered image pages, "1.htm" to
    /// "N.htm" in the episode's folder; its first page is the episode page and tells N in
    /// span#total.
    /// </summary>
    public class KuKuDmAnalyzer : SelectorAnalyzer
    {
        public KuKuDmAnalyzer()
        {
            IndexLinks = "ul#index a[href^='/comiclist/']";
            NextLink = "p.pagelist a[title='next']";
            ComicLinks = "dl#comiclist dd > a";
            EpisodeLinks = "dl#chapters dd a";
            Author = "div#comicinfo li:first-child b";
            Status = "div#comicinfo li:nth-child(2) b";
            Introduction = "p#intro";
            Cover = "div#comicinfo > img";
            Picture = "img#comicpic";
        }

        public override List<Image> GetImages(Page page)
        {
            var list = new List<Image>();
            var node = page.HtmlDocument.DocumentNode.QuerySelector("span#total");
            int total = node == null ? 0 : node.InnerText.GetNumber();
            for (int i = 1; i <= total; i++)
            {
                var uri = new Uri(UriHelper.Combine(page.Url.AbsoluteUri, i + ".htm"));
                list.Add(new Image(((EpisodePage)page).Episode, i, uri));
            }
            return list;
        }
    }
}
