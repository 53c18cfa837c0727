using HtmlAgilityPack;
using Fizzler.Systems.HtmlAgilityPack;
using System;
using System.Collections.Generic;
using Utilities;

namespace ComicDown.Model
{
    /// <summary>
    /// An analyzer that finds a site's links and comic details by CSS selectors. A site's analyzer
    /// sets the selectors for its markup, reads its pictures in GetImages and overrides whatever
    /// else its markup does otherwise.
    /// </summary>
    public abstract class SelectorAnalyzer : IAnalyzer
    {
        protected string IndexLinks, NextLink, ComicLinks, EpisodeLinks;
        protected string Author, Status, Introduction, Cover, Picture;

        public List<PageAlphaBet> GetAlphaBetPages(Page page)
        {
            var list = new List<PageAlphaBet>();
            foreach (var node in page.HtmlDocument.DocumentNode.QuerySelectorAll(IndexLinks))
            {
                var uri = GetLink(page, node, "href");
                if (list.Find(o => o.Url.Equals(uri)) == null)
                    list.Add(NewListPage(page, uri, ((PageAlphaBetList)page).BasePath));
            }
            return list;
        }

        /// <summary>
        /// The page NextLink points to; none means the last page.
        /// </summary>
        public virtual PageAlphaBet GetAlphaBetNextPage(Page page)
        {
            var node = page.HtmlDocument.DocumentNode.QuerySelector(NextLink);
            if (node == null) return null;
            return NewListPage(page, GetLink(page, node, "href"), ((PageAlphaBet)page).BasePath);
        }

        /// <summary>
        /// Blank names, links already taken and names the site already holds are skipped.
        /// </summary>
        public List<Comic> GetComics(Page page)
        {
            var list = new List<Comic>();
            foreach (var node in page.HtmlDocument.DocumentNode.QuerySelectorAll(ComicLinks))
            {
                string name = FileHelper.ClearFileName(GetComicName(node).Trim());
                var uri = GetLink(page, node, "href");
                if (name.Length > 0 && !list.Exists(o => UriHelper.EqualPages(o.PageUrl, uri))
                    && page.Site.Comics.Find(o => o.Name.Name.Equals(name)) == null)
                {
                    list.Add(new Comic(name, uri, page.Site));
                }
            }
            return list;
        }

        protected virtual string GetComicName(HtmlNode link)
        {
            return link.InnerText;
        }

        /// <summary>
        /// Each link's text is the episode name with its number, such as "第3话"; the highest
        /// number is the newest.
        /// </summary>
        public List<Episode> GetEpisodes(Page page)
        {
            var comic = ((ComicPage)page).Comic;
            var list = new List<Episode>();
            foreach (var node in page.HtmlDocument.DocumentNode.QuerySelectorAll(EpisodeLinks))
            {
                var episode = new Episode(comic, GetLink(page, node, "href"), FileHelper.ClearFileName(node.InnerText.Trim()));
                if (list.Exists(o => UriHelper.EqualPages(o.PageUrl, episode.PageUrl))) continue;
                list.Add(episode);
                if (comic.NewestEpisode == null || episode.Index > comic.NewestEpisode.Index)
                    comic.NewestEpisode = episode;
            }
            return list;
        }

        /// <summary>
        /// A cover already known is kept.
        /// </summary>
        public Comic FillComic(Page page)
        {
            var comic = ((ComicPage)page).Comic;
            var root = page.HtmlDocument.DocumentNode;
            var node = root.QuerySelector(Author);
            if (node != null) comic.Author = node.InnerText.Trim();
            node = root.QuerySelector(Status);
            if (node != null) comic.FinishStatus = node.InnerText.Trim();
            node = root.QuerySelector(Introduction);
            if (node != null) comic.Introduction = HtmlEntity.DeEntitize(node.InnerText).Trim();
            node = root.QuerySelector(Cover);
            if (comic.CoverImageUri == null && node != null) comic.CoverImageUri = GetLink(page, node, "src");
            return comic;
        }

        public abstract List<Image> GetImages(Page page);

        /// <summary>
        /// Reads the picture's address from the Picture element of its image page. A site without
        /// image pages gives its pictures with their addresses, so the image comes back as it is.
        /// </summary>
        public Image GetImage(Page page)
        {
            var image = ((ImagePage)page).Image;
            var node = Picture == null ? null : page.HtmlDocument.DocumentNode.QuerySelector(Picture);
            if (node != null) image.Url = GetLink(page, node, "src");
            return image;
        }

        protected static Uri GetLink(Page page, HtmlNode node, string attribute)
        {
            string href = UriHelper.Clear(node.Attributes[attribute].Value);
            return new Uri(UriHelper.Combine(page.Url.AbsoluteUri, href));
        }

        protected static PageAlphaBet NewListPage(Page page, Uri url, string basePath)
        {
            return new PageAlphaBet()
            {
                BasePath = basePath,
                Encoding = page.Encoding,
                Url = url,
                ReferUrl = page.Url,
                Site = page.Site
            };
        }
    }
}
