/*
 * Reads the pages of a second comic site into the same model objects with similar duplicate rules,
 * finding elements by href prefixes and by fixed walks through the document tree. Image addresses
 * are not read from the episode page. Instead, the episode id is posted to the site's ajax
 * handler, which returns a list of entries whose last item is sent as the key. Those entries are
 * posted back, two at a time where possible, and the answers are the image URLs. Each request
 * opens its own WebClient and blocks until the answer arrives, and GetImage is not supported.
 */
using HtmlAgilityPack;
using Fizzler.Systems.HtmlAgilityPack;
using System;
using System.Text;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using Utilities;

namespace ComicDown.Model
{
    public class Dm5Analyzer : IAnalyzer
    {
        public List<PageAlphaBet> GetAlphaBetPages(Page page)
        {
            var list = new List<PageAlphaBet>();
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("a[href^='Class.aspx?id=']");
            string href;
            foreach (var node in nodes)
            {
                if (!string.IsNullOrEmpty(node.InnerText))
                {
                    // Only links whose text starts with an ASCII capital from A to Z, or contains
                    // "数字", count as index letters; other Class.aspx links are ignored.
                    if ((node.InnerText[0] >= 'A' && node.InnerText[0] <= 'Z') || node.InnerText.Contains("数字"))
                    {
                        href = node.Attributes["href"].Value;
                        href = UriHelper.Clear(href);
                        href = UriHelper.Combine(page.Url.AbsoluteUri, href);

                        var uri = new Uri(href);

                        if (list.Find(o => o.Url.Equals(uri)) == null)
                        {
                            list.Add(new PageAlphaBet()
                            {
                                BasePath = ((PageAlphaBetList)page).BasePath,
                                Encoding = page.Encoding,
                                Url = uri,
                                Site = page.Site
                            });
                        }
                    }
                }
            }
            return list;
        }

        public PageAlphaBet GetAlphaBetNextPage(Page page)
        {
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("a[href^='Class.aspx?id=']");
            string text, href;
            foreach (var node in nodes)
            {
                text = node.InnerText.Trim();
                // The next page is the Class.aspx link whose trimmed text is "下一页". A link back to
                // the current address, or no such link, gives null.
                if (text.Equals("下一页"))
                {
                    href = node.Attributes["href"].Value;
                    href = UriHelper.Clear(href);
                    href = UriHelper.Combine(page.Url.AbsoluteUri, href);

                    var uri = new Uri(href);
                    if (!page.Url.Equals(uri))
                    {
                        return new PageAlphaBet()
                        {
                            BasePath = ((PageAlphaBet)page).BasePath,
                            Encoding = page.Encoding,
                            Url = new Uri(href),
                            Site = page.Site
                        };
                    }
                }
            }
            return null;
        }

        public List<Comic> GetComics(Page page)
        {
            var nodes = page.HtmlDocument.DocumentNode.QuerySelectorAll("a[href^='Type.aspx?id=']");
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

                    // A link is dropped when its address, up to a '&', is one already taken, or the
                    // reverse. For example, ".../Type.aspx?id=5&p=2" is dropped after
                    // ".../Type.aspx?id=5", but ".../Type.aspx?id=50" is kept.
                    if (list.Find(o => (o.PageUrl + "&").StartsWith(uri + "&") || (uri + "&").StartsWith(o.PageUrl + "&")) == null)
                    {
                        // The link text is only trimmed before it is made file-safe.
                        string name = text.Trim();
                        name = FileHelper.ClearFileName(name);

                        // Names the site's comic list already holds are skipped, so only new
                        // comics are returned.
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
            // The episode links sit in an element reached by going up three levels from div#pic
            // and then across three siblings. If div#pic is missing or the layout differs, a
            // NullReferenceException results.
            var node = page.HtmlDocument.DocumentNode.QuerySelector("div#pic");
            node = node.ParentNode.ParentNode.ParentNode.NextSibling.NextSibling.NextSibling;

            // Only links whose href starts with "showcomic" count as episodes.
            var nodes = node.QuerySelectorAll("a[href^='showcomic']");
            var list = new List<Episode>();
            int newestIndex = -1;
            string href, text;
            foreach (var n in nodes)
            {
                href = n.Attributes["href"].Value;
                text = n.InnerText;

                href = UriHelper.Combine(page.Url.AbsoluteUri, href);

                var pageUri = new Uri(href);

                string name = text.Replace(((ComicPage)page).Comic.Name, "").Trim();
                name = FileHelper.ClearFileName(name);

                Episode episode = new Episode(((ComicPage)page).Comic, pageUri, name);
                // Episodes already listed by page are skipped, a repeated name gets a "_1", "_2"
                // suffix, and the first episode with the highest Index becomes NewestEpisode.
                var ep = list.Find(o => UriHelper.EqualPages(episode.PageUrl, o.PageUrl));
                if (ep == null)
                {
                    ep = list.Find(o => o.Name.Equals(episode.Name));
                    var tempName = episode.Name;
                    int i = 1;
                    while (ep != null)
                    {
                        episode.Name = string.Format("{0}_{1}", tempName, i++);
                        ep = list.Find(o => o.Name.Equals(episode.Name));
                    }
                    list.Add(episode);

                    if (episode.Index > newestIndex)
                    {
                        newestIndex = episode.Index;
                        ((ComicPage)page).Comic.NewestEpisode = episode;
                    }
                }
            }
            return list;
        }

        public Comic FillComic(Page page)
        {
            ComicPage cp = (ComicPage)page;
            // Author and status come from the span right after div#pic, whose text is split on " |
            // ".
            var node = page.HtmlDocument.DocumentNode.QuerySelector("div#pic+span");
            if (node != null)
            {
                string html = node.InnerText;
                string[] spans = html.Split(new string[] { " | " }, StringSplitOptions.RemoveEmptyEntries);
                // The first three characters of the first part are dropped as its label. A first
                // part shorter than three characters, or fewer than two parts, throws.
                cp.Comic.Author = spans[0].Trim().Substring(3);
                // Status is set to "未完结" when the second part contains "连载中", and to "已完结"
                // otherwise.
                cp.Comic.FinishStatus = spans[1].Contains("连载中") ? "未完结" : "已完结";
            }

            node = page.HtmlDocument.DocumentNode.QuerySelector("div#pic");
            if (node != null)
            {
                // The introduction is the next sibling of div#pic's great-grandparent, with the
                // "【内容简介】：" label removed.
                node = node.ParentNode.ParentNode.ParentNode.NextSibling;
                string text = node.InnerText.Replace("【内容简介】：", "").Replace("<br>", "\r\n").Replace("&nbsp;", " ").Trim();
                cp.Comic.Introduction = text;
            }

            node = page.HtmlDocument.DocumentNode.QuerySelector("div#pic img");
            if (cp.Comic.CoverImageUri == null && node != null)
            {
                string href = node.Attributes["src"].Value;
                // A relative src is resolved against the page address.
                cp.Comic.CoverImageUri = new Uri(UriHelper.Combine(page.Url.AbsoluteUri, href));
            }

            return cp.Comic;
        }

        public List<Image> GetImages(Page page)
        {
            var images = new List<Image>();
            // The episode id is the path with "/showcomic" removed, so a path of
            // "/showcomic12.aspx" gives "12.aspx".
            var charid = page.Url.AbsolutePath.Replace("/showcomic", "");
            // ajax
            var keysForImage = GetKeys(charid, 0);
            var temp = keysForImage;
            // The number of passes comes from the first answer: with entries [d0, d1, d2, d3, k],
            // the loop runs for i = 0 and i = 2. Each pass hands the entries fetched for page i to
            // GetImagesByKeys, then fetches the entries for page i + 2 for the next pass.
            for (int i = 0; i < keysForImage.Length - 1; i += 2)
            {
                var list = GetImagesByKeys(temp, ((EpisodePage)page).Episode, i, page.Url);
                foreach (var img in list)
                {
                    images.Add(img);
                }
                temp = GetKeys(charid, i + 2);
            }
            return images;
        }

        private List<Image> GetImagesByKeys(string[] keysForImage, Episode e, int index, Uri pageUri)
        {
            // A pair is requested unless index is the second-to-last position, where only one
            // entry is left before the key. For [d0, d1, k] at index 0 a pair is requested; for
            // [d0, k] at index 0 a single one is.
            if (keysForImage.Length > 0 && index != keysForImage.Length - 2)
            {
                return GetTwoImages(keysForImage, e, index, pageUri);
            }
            else
            {
                var list = new List<Image>();
                var image = GetOneImage(keysForImage, e, index, pageUri);
                list.Add(image);
                return list;
            }
        }

        private Image GetOneImage(string[] keysForImage, Episode e, int index, Uri pageUri)
        {
            // The entry is URL-encoded for the form body, and the last array element is always
            // sent as the key.
            string date = UriHelper.Encode(keysForImage[index]);
            string key = keysForImage[keysForImage.Length - 1];

            string url = @"http://www.dm5.com/ajax/DM5Func.FuncAjax,DM5Func.ashx?_method=UnImageDes&session=no";
            string html;
            using (var wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                html = wc.UploadString(url, "POST", string.Format("date={0}&key={1}", date, key));
            }

            // The answer is a single quoted URL. Quotes and spaces are trimmed before it is
            // parsed, and an answer that is not a URL makes the Uri constructor throw.
            html = html.Trim(new char[] { '\'', ' ' });
            // Images are numbered from index + 1, so the entry at position 0 becomes image 1.
            return new Image(e, index + 1, pageUri) { Url = new Uri(html) };
        }

        private List<Image> GetTwoImages(string[] keysForImage, Episode e, int index, Uri pageUri)
        {
            var list = new List<Image>();
            string date1 = UriHelper.Encode(keysForImage[index]);
            string date2 = UriHelper.Encode(keysForImage[index + 1]);
            string key = keysForImage[keysForImage.Length - 1];

            string url = @"http://www.dm5.com/ajax/DM5Func.FuncAjax,DM5Func.ashx?_method=UnImageDesTwo&session=no";
            string html;
            using (var wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                html = wc.UploadString(url, "POST", string.Format("date1={0}&date2={1}&key={2}", date1, date2, key));
            }
            // The answer is a bracketed, comma-separated list of quoted URLs, numbered index + 1,
            // index + 2 in order.
            html = html.Trim(new char[] { '[', ']' });
            var urls = html.Split(",".ToCharArray());
            int i = 1;
            foreach (var u in urls)
            {
                var temp = u.Trim(new char[] { '\'' });
                var img = new Image(e, index + i, pageUri) { Url = new Uri(temp) };
                list.Add(img);
                i++;
            }
            return list;
        }

        /// <summary>
        /// charid: /showcomic/**.aspx, 
        /// p: page index, start with zero.
        /// </summary>
        /// <param name="charid"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private string[] GetKeys(string charid, int p)
        {
            string url = @"http://www.dm5.com/ajax/DM5Func.FuncAjax,DM5Func.ashx?_method=ImageDes&session=no";
            string res;
            using (var wc = new WebClient())
            {
                // No Encoding is set on this client, so WebClient's default encoding applies to
                // the answer.
                res = wc.UploadString(url, "POST", string.Format("strid={0}&strpage={1}", charid, p));
            }

            // Brackets are stripped from the answer and quotes from each entry. The final entry is
            // the one that later image requests send as the key.
            res = res.Trim(new char[] { '[', ']' });
            var keysForImage = res.Split(",".ToCharArray());
            for (int i = 0; i < keysForImage.Length; i++)
            {
                keysForImage[i] = keysForImage[i].Trim(new char[] { '\'' });
            }

            return keysForImage;
        }

        /// <summary>
        /// Images for this site come only from GetImages.
        /// </summary>
        public Image GetImage(Page page)
        {
            throw new NotSupportedException();
        }
    }
}
