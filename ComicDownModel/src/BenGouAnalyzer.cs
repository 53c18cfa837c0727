/*
 * Reads the HTML pages of one comic site and turns them into the program's model objects: alphabet
 * index pages, the comics listed on them, a comic's details and episodes, and an episode's image
 * addresses. Each method takes a Page whose HtmlDocument is already parsed and finds elements with
 * CSS selectors. It resolves each href against the page address and builds new objects that carry
 * over the page's Site, Encoding and BasePath. Each method casts the incoming Page to the subtype
 * its stage expects, so passing another page kind throws InvalidCastException.
 */
using HtmlAgilityPack;
using Fizzler.Systems.HtmlAgilityPack;
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Utilities;
using System.Security.Cryptography;

namespace ComicDown.Model
{
    public class BenGouAnalyzer : IAnalyzer
    {
        public List<PageAlphaBet> GetAlphaBetPages(Page page)
        {
            var list = new List<PageAlphaBet>();
            // Only letter links that point into the site's folder path are taken, and anchors with
            // empty text are skipped.
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("div.letters a[href^='http://www.bengou.com/folder/']");
            string href;
            foreach (var node in nodes)
            {
                if (!string.IsNullOrEmpty(node.InnerText))
                {
                    href = node.Attributes["href"].Value;
                    href = UriHelper.Clear(href);
                    href = UriHelper.Combine(page.Url.AbsoluteUri, href);

                    var uri = new Uri(href);

                    // Duplicates are found by Uri equality, so the same folder linked from two
                    // letters yields one PageAlphaBet.
                    if (list.Find(o => o.Url.Equals(uri)) == null)
                    {
                        list.Add(new PageAlphaBet()
                        {
                            BasePath = ((PageAlphaBetList)page).BasePath,
                            Encoding = page.Encoding,
                            Url = uri,
                            ReferUrl = page.Url,
                            Site = page.Site
                        });
                    }
                }
            }
            return list;
        }

        public PageAlphaBet GetAlphaBetNextPage(Page page)
        {
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("div.paging span.allpaging a");
            string text, href;
            foreach (var node in nodes)
            {
                text = node.InnerText.Trim();
                // The paging link whose trimmed text is ">" is taken as the link to the next page.
                if (text.Equals(">"))
                {
                    href = node.Attributes["href"].Value;
                    href = UriHelper.Clear(href);
                    href = UriHelper.Combine(page.Url.AbsoluteUri, href);

                    var uri = new Uri(href);
                    // A ">" link that resolves to the current address marks the last page. Null is
                    // returned then, as it is when no ">" link exists, and this tells the caller
                    // that paging is over.
                    if (!page.Url.Equals(uri))
                    {
                        return new PageAlphaBet()
                        {
                            BasePath = ((PageAlphaBet)page).BasePath,
                            Encoding = page.Encoding,
                            Url = new Uri(href),
                            ReferUrl = page.Url,
                            Site = page.Site
                        };
                    }
                }
            }
            return null;
        }

        public List<Comic> GetComics(Page page)
        {
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("div.reminderphototxt span.allfloatleft a");
            var list = new List<Comic>();
            string href, text;
            foreach (var node in nodes)
            {
                href = node.Attributes["href"].Value;
                text = node.InnerText;
                if (!string.IsNullOrEmpty(text.Trim()))
                {
                    href = UriHelper.Clear(href);
                    href = UriHelper.Combine(page.Url.AbsoluteUri, href);

                    var uri = new Uri(href);

                    // A link is dropped when its address is a prefix of one already kept, or the
                    // reverse, so ".../a" and ".../a/2" give one comic.
                    if (list.Find(o => o.PageUrl.ToString().StartsWith(uri.ToString()) || uri.ToString().StartsWith(o.PageUrl.ToString())) == null)
                    {
                        // The literal "漫画" is removed from the link text before the name is made
                        // file-safe.
                        string name = text.Replace("漫画", "").Trim();
                        name = FileHelper.ClearFileName(name);

                        // Comics the site already holds, matched by exact name, are not returned
                        // again, so reading a page a second time yields only new ones.
                        if (page.Site.Comics.Find(o => o.Name.Name.Equals(name)) == null)
                        {
                            var comic = new Comic(name, uri, page.Site);
                            list.Add(comic);
                        }
                    }
                }
            }
            return list;
        }

        public List<Episode> GetEpisodes(Page page)
        {
            // Every link inside div#mhlist is treated as an episode; the href is not checked.
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("div#mhlist a");
            var list = new List<Episode>();
            int newestIndex = -1;
            string href, text;
            foreach (var n in nodes)
            {
                href = n.Attributes["href"].Value;
                text = n.InnerText;

                href = UriHelper.Combine(page.Url.AbsoluteUri, href);

                var pageUri = new Uri(href);

                // The comic's own name is cut out of the link text, so "X 第1话" under comic "X"
                // becomes "第1话" before cleanup.
                string name = text.Replace(((ComicPage)page).Comic.Name, "").Trim();
                name = FileHelper.ClearFileName(name);

                name = ClearParenthesesOnName(name);

                Episode episode = new Episode(((ComicPage)page).Comic, pageUri, name);
                // An episode whose page UriHelper.EqualPages judges equal to one already listed is
                // skipped entirely.
                var ep = list.Find(o => UriHelper.EqualPages(episode.PageUrl, o.PageUrl));
                if (ep == null)
                {
                    ep = list.Find(o => o.Name.Equals(episode.Name));
                    var tempName = episode.Name;
                    int i = 1;
                    // Names must be unique within the list, so a second and a third "第1话" become
                    // "第1话_1" and "第1话_2".
                    while (ep != null)
                    {
                        episode.Name = string.Format("{0}_{1}", tempName, i++);
                        ep = list.Find(o => o.Name.Equals(episode.Name));
                    }
                    list.Add(episode);

                    // NewestEpisode ends up as the first episode with the highest Index; a later
                    // episode with the same Index does not replace it.
                    if (episode.Index > newestIndex)
                    {
                        newestIndex = episode.Index;
                        ((ComicPage)page).Comic.NewestEpisode = episode;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Drops the first two bracket characters, of either width, from a name that starts with
        /// '(' or '（'; any other name comes back unchanged. For "(上)第1话(完)", the '(' and ')' around
        /// "上" are removed and the counter reaches 2, so "(完)" is kept and the result is "上第1话(完)".
        /// </summary>
        private string ClearParenthesesOnName(string name)
        {
            if (!name.StartsWith("(") && !name.StartsWith("（"))
            {
                return name;
            }
            var sb = new StringBuilder();
            int count = 0; //括号数量
            foreach (char c in name)
            {
                if (count != 2)
                {
                    if (c.Equals('(') || c.Equals('（') || c.Equals(')') || c.Equals('）'))
                    {
                        count++;
                        continue;
                    }
                }
                sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Fills in the ComicPage's comic in place and returns the same object; a section that is
        /// not found leaves its fields as they were.
        /// </summary>
        public Comic FillComic(Page page)
        {
            ComicPage cp = (ComicPage)page;
            var node = page.HtmlDocument.DocumentNode.QuerySelector("div.sectioninfo");
            if (node != null)
            {
                // Author and status come from the 2nd and 3rd paragraph. One without "span a" is
                // left unset.
                cp.Comic.Author = node.QuerySelector("p:nth-child(2) span a")?.InnerText;
                cp.Comic.FinishStatus = node.QuerySelector("p:nth-child(3) span a")?.InnerText;
            }
            node = page.HtmlDocument.DocumentNode.QuerySelector("div.sectionabout > p");
            if (node != null)
            {
                // Literal "<br>" and "&nbsp;" sequences left in InnerText become line breaks and
                // spaces.
                string text = node.InnerText.Trim().Replace("<br>", "\r\n").Replace("&nbsp;", " ");
                cp.Comic.Introduction = text;
            }
            node = page.HtmlDocument.DocumentNode.QuerySelector("div.recommendedpic img");
            // A cover address that is already set is kept; only an unset one is filled from the
            // page.
            if (cp.Comic.CoverImageUri == null && node != null)
            {
                string href = node.Attributes["src"].Value;
                cp.Comic.CoverImageUri = new Uri(UriHelper.Combine(page.Url.AbsoluteUri, href));
            }
            return cp.Comic;
        }

        public List<Image> GetImages(Page page)
        {
            // Image addresses come from the first script whose text contains "pictree"; the
            // scripts after it are not read.
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("script");
            var list = new List<Image>();
            string script, src, text;
            foreach (var node in nodes)
            {
                script = node.InnerText;
                if (script.Contains("pictree"))
                {
                    int start, length;
                    // The text taken runs from just after the first '[' to one character before
                    // the first ']'. It is split on commas, and StringHelper.TakeOffQuote strips
                    // each entry's quotes.
                    start = script.IndexOf('[') + 1;
                    length = script.IndexOf(']') - start - 1;
                    script = script.Substring(start, length);
                    var sps = script.Split(",".ToCharArray());
                    for (int i = 0; i < sps.Length; i++)
                    {
                        text = sps[i];
                        text = StringHelper.TakeOffQuote(text.Trim());
                        src = UriHelper.Combine(page.Url.AbsoluteUri, text);
                        var uri = new Uri(src);
                        // Images are numbered from 1 in list order.
                        var img = new Image(((EpisodePage)page).Episode, i + 1, uri);
                        list.Add(img);
                    }
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// Sets the ImagePage's Image address from img#disp and returns that Image; when the
        /// element is missing, the Image comes back with its address untouched.
        /// </summary>
        public Image GetImage(Page page)
        {
            var node = page.HtmlDocument.DocumentNode.QuerySelector("img#disp");
            if (node != null)
            {
                var src = node.Attributes["src"].Value;
                src = UriHelper.Combine(page.Url.AbsoluteUri, src);
                ((ImagePage)page).Image.Url = new Uri(src);
            }
            return ((ImagePage)page).Image;
        }
    }
}
