/*
 * Global counters updated elsewhere, and the progress values derived from them.
 */
using Utilities;
namespace ComicDown.Model
{
	public static class SystemStatus
	{
		public static int UpdatingSqlCount;
		public static int AnalyseingPageCount;
		public static int AnalyseingComicCount;
		public static bool IsAnalysingComicList;
		public static int AllDownloadComicCount;
		public static int AnalyseingEpisodeCount;
		public static int AnalyseingImageCount;
		public static int DownloadingImageCount;

		public static int DownloadingComicCount {
			get {
				// The total of download comics minus those still in SystemData.DownloadingComic.
				return AllDownloadComicCount-SystemData.DownloadingComic.Count;
			}
		}
		public static int AllAnalyseEpisodeCount;
		public static int AllDownloadImageCount ;

		public static bool  IsDownloading{
			get{
				return !IsAnalyseEpisodeDone || !IsDownloadImageDone || AnalyseingImageCount != 0;
			}
		}
		public static int FinishedAnalyseEpisodeCount {
			get {
				// Example: 10 episodes queued and 3 still analysing give 7 finished.
				// IsAnalyseEpisodeDone is true only when the analysing count is 0.
				return AllAnalyseEpisodeCount - AnalyseingEpisodeCount;
			}
		}
		
		public static bool IsAnalyseEpisodeDone {
			get { return AllAnalyseEpisodeCount == FinishedAnalyseEpisodeCount;}
		}
		
		public static int FinishedDownloadImageCount {
			get {
				// Same pattern: 10 images with 3 still downloading give 7 finished, so
				// IsDownloadImageDone is false.
				return AllDownloadImageCount - DownloadingImageCount;
			}
		}
		
		public static bool IsDownloadImageDone {
			get { return AllDownloadImageCount == FinishedDownloadImageCount;}
		}
	}
}
