/*
 * Fetches one page of the comic list by posting its page index, and turns each line of the reply
 * into a Comic added to ComicList. A non-empty reply requests the next page through GetNext before
 * parsing. An empty reply calls Done and returns, so paging ends at the first empty page.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;

namespace ComicDown.Model
{
    public class ListPage : Page
    {
        public ComicList ComicList { get; set; }
        public int PageIndex { get; set; }
        public Func<int, int> GetNext;
        public Func<int> Done;

        protected override void AnalysePage()
        {
            try {
                string post = Content.Trim();
                if (post.Length > 0) 
                {
                    if (GetNext != null) GetNext(PageIndex + 1);
                } 
                else if (Done != null)
                {
                    Done();
                    return;
                }

                List<Comic> comics = new List<Comic>();
                using (StringReader sr = new StringReader(post))
                {
                    while (sr.Peek() > -1)
                    {
                        string line = sr.ReadLine();
                        if (!string.IsNullOrEmpty(line)) {
                            // Empty fields are dropped, which shifts later fields: "a|||b||||||c"
                            // splits into a, b, c. Field 1 is resolved to a Site, and field 4 is
                            // parsed as the page Uri.
                            string[] infos = line.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
                            Site site = SystemData.GetSite(new Uri(infos[1]));
                            comics.Add(new Comic(infos[2], infos[3], new Uri(infos[4]), site));
                        }
                    }
                }

                // Comics are added only after every line has parsed. Any exception in the loop,
                // such as a line with fewer than five fields or an invalid URI, is swallowed, and
                // then this page adds nothing.
                ComicList.AddRange(comics);
            } 
            catch 
            { }
        }

        protected override byte[] GetData() 
        {
            NameValueCollection nvc = new NameValueCollection()
            {
                {"p", PageIndex.ToString()},
            };

            WebClient wc = new WebClient();
            // Sends p as a form field in a post to Url and returns the raw reply bytes.
            return wc.UploadValues(Url, "post", nvc);
        }

        protected override void LoadHtml() { }
        protected override bool IsLoaded
        {
            get { return false; }
        }
    }
}
