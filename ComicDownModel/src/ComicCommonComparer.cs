/*
 * Orders comics ascending by DownloadTimes, then by EpisodeDownloadTimes when those are equal; a
 * null argument throws.
 */
using System.Collections.Generic;

namespace ComicDown.Model
{
    public class ComicCommonComparer : IComparer<Comic>
    {
        public int Compare(Comic x, Comic y)
        {
            int result;
            result = x.DownloadTimes.CompareTo(y.DownloadTimes);
            if (result == 0)
            {
                result = x.EpisodeDownloadTimes.CompareTo(y.EpisodeDownloadTimes);
            }
            return result;
        }
    }
}
