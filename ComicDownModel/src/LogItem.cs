/*
 * Defines the records that Log queues. Each one is formatted as a single line of fields separated
 * by "|||", beginning with UniqueKey, the program Version and the record's time. Image, favourite
 * and inform records build that leading part by formatting a nested episode or action record,
 * whose time is taken when ToString runs rather than when the outer record was made. Cover address
 * and introduction are written only for comics that are not in Log.LoggedComics.
 */
using System;
using System.Linq;
using Utilities;

namespace ComicDown.Model
{
    public abstract class LogItem
    {
        public abstract override string ToString();

        public string UniqueKey { get { return Config.UniqueKey; } }
        public DateTime Date { get; set; }
        public System.Version Version { get; set; }
        /// <summary>
        /// Time and version are fixed when the record is made; UniqueKey is read from Config each
        /// time the record is formatted.
        /// </summary>
        public LogItem()
        {
            Date = DateTime.Now;
            Version = Config.Version;
        }
    }

    public class ActionLog : LogItem
    {
        public string Action { get; set; }
        public ActionLog(string action)
            : base()
        {
            Action = action;
        }
        public override string ToString()
        {
            return string.Format("{0}|||{1}|||{2}|||{3}", UniqueKey, Version, Date, Action);
        }
    }

    public class EpisodeLog : LogItem
    {
        public Episode Episode { get; set; }
        public EpisodeLog(Episode episode)
            : base()
        {
            this.Episode = episode;
        }
        public override string ToString()
        {
            string imageUrl = string.Empty;
            string intro = string.Empty;
            if (!Log.LoggedComics.Contains(Episode.Comic))
            {
                // Appending "" turns a null cover address into an empty field instead of throwing.
                imageUrl = Episode.Comic.CoverImageUri + "";
                intro = Episode.Comic.Introduction;
            }

            // Ten fields: key, version, date, comic name, comic page, cover, introduction, episode
            // name, episode index and episode page.
            return string.Format("{0}|||{1}|||{2}|||{3}|||{4}|||{5}|||{6}|||{7}|||{8}|||{9}",
                UniqueKey, Version, Date, Episode.Comic.Name, Episode.Comic.PageUrl + "", imageUrl, intro, Episode.Name, Episode.Index, Episode.PageUrl + "");
        }
    }

    public class ImageLog : LogItem
    {
        public Image Image { get; set; }
        public ImageLog(Image image)
            : base()
        {
            this.Image = image;
        }
        public override string ToString()
        {
            var el = new EpisodeLog(Image.Episode);
            // The full episode record is followed by the image's index and address.
            return string.Format("{0}|||{1}|||{2}", el.ToString(), Image.Index, Image.Url);
        }
    }

    public class ErrorLog : LogItem
    {
        public Exception Exception { get; set; }
        public ErrorLog(Exception e)
            : base()
        {
            Exception = e;
        }
        public override string ToString()
        {
            return string.Format("{0}|||{1}|||{2}|||{3}|||{4}|||{5}", UniqueKey, Version, Date, Exception.Message, Exception.Source, Exception.StackTrace);
        }
    }

    public class FavouriteLog : LogItem
    {
        public Comic Comic { get; set; }
        public bool IsFavourite { get; set; }
        public FavouriteLog(Comic c)
            : base()
        {
            this.Comic = c;
            // The favourite state is copied when the record is made, so the record reports the
            // state at that moment even if it changes before sending.
            IsFavourite = c.IsFavourite;
        }
        public override string ToString()
        {
            string imageUrl = string.Empty;
            string intro = string.Empty;
            if (!Log.LoggedComics.Contains(Comic))
            {
                imageUrl = Comic.CoverImageUri + "";
                intro = Comic.Introduction;
            }

            // The state is written as "on" or "off" inside the action text. The result is the
            // action record's four fields, then comic name, page, cover and introduction.
            string s = IsFavourite ? "on" : "off";
            var al = new ActionLog("set favourite " + s);
            return string.Format("{0}|||{1}|||{2}|||{3}|||{4}",
                al.ToString(), Comic.Name, Comic.PageUrl + "", imageUrl, intro);
        }
    }

    public class InformLog : LogItem
    {
        public Comic Comic { get; set; }
        public bool IsInformed { get; set; }
        public InformLog(Comic c)
            : base()
        {
            this.Comic = c;
            // The inform state is copied when the record is made, just as the favourite state is.
            IsInformed = c.IsInformed;
        }
        public override string ToString()
        {
            string imageUrl = string.Empty;
            string intro = string.Empty;
            if (!Log.LoggedComics.Contains(Comic))
            {
                imageUrl = Comic.CoverImageUri + "";
                intro = Comic.Introduction;
            }

            string s = IsInformed ? "on" : "off";
            var al = new ActionLog("set inform " + s);
            return string.Format("{0}|||{1}|||{2}|||{3}|||{4}",
                al.ToString(), Comic.Name, Comic.PageUrl + "", imageUrl, intro);
        }
    }
}
