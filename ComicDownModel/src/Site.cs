/*
 * A comic site made up of a name, a home URL, the analyzer that reads its pages, the text
 * encoding, and the list of comics found on it. AddComics merges new comics without duplicates and
 * keeps the list sorted by name. FindAll and GetComicNameList turn the list into names, and
 * LoadComics starts the analysis of the home page that fills it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ComicDown.Model
{
    public class Site
    {
        public string Name { get; set; }
        public Uri Url { get; set; }
        public IAnalyzer Analyzer { get; set; }
        public Encoding Encoding { get; set; }
        private List<Comic> _comics;
        public List<Comic> Comics
        {
            get
            {
                if (_comics == null) _comics = new List<Comic>();
                return _comics;
            }
        }

        public event SiteEvent OnComicsAdded;
        public void AddComics(IEnumerable<Comic> comics)
        {
            lock (Comics)
            {
                foreach (Comic comic in comics)
                {
                    // A comic is skipped when one with the same Name.Name and an equal PageUrl is
                    // already present, so the same name on two different pages is kept twice.
                    if (Comics.Find(o => o.Name.Name.Equals(comic.Name.Name) && o.PageUrl.Equals(comic.PageUrl)) == null)
                    {
                        Comics.Add(comic);
                    }
                }
                Comics.Sort((a, b) => { return a.Name.CompareTo(b.Name); });

                // Raised inside the lock even when no comic was added, so handlers run while
                // Comics is locked.
                if(OnComicsAdded!=null) OnComicsAdded(this);
            }
        }

        public List<string> FindAll(string key)
        {
            // The key must not be null, since ToLower is called before the empty check; an empty
            // key returns every name.
            string filter = key.ToLower();
            if (string.IsNullOrEmpty(filter)) return GetComicNameList();
            
            return GetComicNameList(Comics.FindAll(o => o.Name.Contains(filter)));
        }

        public List<string> GetComicNameList()
        {
            return GetComicNameList(Comics);
        }

        public List<string> GetComicNameList(List<Comic> comics)
        {
            List<string> list = new List<string>();
            foreach (Comic comic in comics)
            {
                list.Add(comic.Name);
            }

            return list;
        }

        public Site(string name, string url, IAnalyzer analyzer): this(name, url, analyzer, Encoding.Default)
        {
        }

        /// <summary>
        /// 创建一个平台
        /// </summary>
        /// <param name="name">平台名称</param>
        /// <param name="url">平台首页</param>
        /// <param name="analyzer">漫画分析器</param>
        public Site(string name, string url, IAnalyzer analyzer, Encoding encoding)
        {
            Name = name;
            Url = new Uri(url);
            Analyzer = analyzer;
            Encoding = encoding;
        }

        /// <summary>
        /// 加载平台目录
        /// </summary>
        public void LoadComics()
        {
            PageAlphaBetList page = new PageAlphaBetList()
            {
                Url = Url,
                BasePath = Config.BasePath,
                Site = this,
                Encoding = Encoding,
            };
            page.RunAnalyse();
        }
    }
}
