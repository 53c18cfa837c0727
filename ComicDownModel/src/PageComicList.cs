/*
 * A page whose analysis passes the comics found by the site's analyzer to Site.AddComics.
 * AllComics and Comics return the same static list, which is created on first read and shared by
 * every instance.
 */
using System.Collections.Generic;

namespace ComicDown.Model
{
    public class PageComicList : Page
    {
        private static List<Comic> _comics;
        public static List<Comic> AllComics
        {
            get
            {
                if (_comics == null) _comics = new List<Comic>();
                return _comics;
            }
        }

        public List<Comic> Comics
        {
            get
            {
                if (_comics == null) _comics = new List<Comic>();
                return _comics;
            }
        }

        protected override void AnalysePage()
        {
            Site.AddComics(Site.Analyzer.GetComics(this));
        }

        protected override bool IsLoaded
        {
            get { return false; }
        }
    }
}
