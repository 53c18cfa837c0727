using Fizzler.Systems.HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Utilities;

namespace ComicDown.Model
{
    /// <summary>
    /// Parser for the third site. Its list pages link the next page by the text "下一页", the comic
    /// details stand in a two-column table, and an episode page gives every picture's address in
    /// the script array "var pics = [...]", so it has no image pages.
    /// </summary>
    public class ManmankanAnalyzer : SelectorAnalyzer
    {
        public ManmankanAnalyzer()
        {
            IndexLinks = "div#letters a[href]";
            ComicLinks = "div.item h3 a";
            EpisodeLinks = "div#chapters li a";
            Author = "table.info tr:nth-child(1) td:nth-child(2)";
            Status = "table.info tr:nth-child(2) td:nth-child(2)";
            Introduction = "div#intro";
            Cover = "div#cover img";
        }

        public override PageAlphaBet GetAlphaBetNextPage(Page page)
        {
            foreach (var node in page.HtmlDocument.DocumentNode.QuerySelectorAll("div.page a[href]"))
            {
                var uri = GetLink(page, node, "href");
                if (node.InnerText.Trim().Equals("下一页") && !page.Url.Equals(uri))
                    return NewListPage(page, uri, ((PageAlphaBet)page).BasePath);
            }
            return null;
        }

        /// <summary>
        /// Reads the quoted addresses of "var pics = ['a.png', 'b.png'];", numbered from 1; each
        /// picture comes with its address, its page being the episode page.
        /// </summary>
        public override List<Image> GetImages(Page page)
        {
            var list = new List<Image>();
            var match = Regex.Match(page.Content, @"var\s+pics\s*=\s*\[([^\]]*)\]");
            foreach (Match src in Regex.Matches(match.Groups[1].Value, "[\"']([^\"']+)[\"']"))
            {
                var uri = new Uri(UriHelper.Combine(page.Url.AbsoluteUri, src.Groups[1].Value));
                list.Add(new Image(((EpisodePage)page).Episode, list.Count + 1, page.Url) { Url = uri });
            }
            return list;
        }
    }
}
