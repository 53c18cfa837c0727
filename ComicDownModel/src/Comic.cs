/*
 * Holds one comic's metadata, its episodes and its download and new-episode tracking state. Save
 * raises the comic start event, marks the comic as downloading and counts the save. It then hands
 * GetData a callback that forwards the episode and image events to each episode and saves it, and
 * finally raises the end event. FillData fills this object through a synchronous ComicPage
 * analysis, and Refresh reruns it to spot a new episode.
 */
using System;
using System.Collections.Generic;
using Utilities;
using System.Threading;
using System.IO;
using System.Text;
using System.Net;
using System.Linq;
namespace ComicDown.Model
{
	public class Comic :DataModelBase
	{
		#region EventHandler
		public event ComicEvent  OnComicSaveStart;
		public event ComicEvent OnComicSaveEnd;
		public event EpisodeEvent  OnEpisodeSaveStart ;
		public event EpisodeEvent OnEpisodeSaveEnd;
		public event ImageEvent OnImageSaveStart;
		public event ImageEvent OnImageSaveEnd;
		#endregion
		/// <summary>
		/// Static, so the cover downloads of every comic queue on this one pool.
		/// </summary>
		static ThreadPool CoverImageThreadPool = new ThreadPool (2,1);
		private List<Episode> _episodes;
		/// <summary>
		/// Created on first read, so the getter never returns null, even after null was assigned.
		/// </summary>
		public List<Episode> Episodes {
			get {
				if (_episodes == null)
					_episodes = new List<Episode> ();
				return _episodes;
			}
			set {
				_episodes = value;
			}
		}

		public NameValue Name{get;set;}
		public string CoverImageBasePath{
			get{
				return Config.CoverBasePath;
			}
		}
		/// <summary>
		/// Example: a CoverImageUri path ending in cover.jpg and Name A give A_cover.jpg under
		/// CoverImageBasePath. If that file exists and is not empty, its path is returned.
		/// Otherwise the remote URI text is returned and a download is queued, once per read while
		/// the file is still missing.
		/// </summary>
		public string CoverImagePath {
			get {
				if(CoverImageUri==null)
					return string.Empty;
				string file = Path.GetFileName (CoverImageUri.AbsolutePath);
				file = Name + "_" + file;
				string filename = Path.Combine (CoverImageBasePath, file);
				var info = new System.IO.FileInfo (filename);
				if (info.Exists && info.Length > 0)
					return filename;
				if(!System.IO.Directory.Exists(this.CoverImageBasePath))
					Directory.CreateDirectory(this.CoverImageBasePath);
				CoverImageThreadPool.Add (o => {
					System.Net.WebClient client = new System.Net.WebClient ();
					client.DownloadFileCompleted += delegate { client.Dispose (); };
					client.DownloadFileAsync (this.CoverImageUri, filename);
				});
				return CoverImageUri.ToString ();
			}
		}

		public Uri CoverImageUri{get;set;}
		public string Author{ get;set;}


		public  string Newest{
			get{
				if (NewestEpisode != null)
					return 	  NewestEpisode.Name;
				return string.Empty;
			}
		}
		public string FinishStatus{get;set;}
		
		public string Introduction{get;set;}
		
		public Uri PageUrl{get;set;}

		public  Site Site{ get; set; }
		public int AnalysingEpisodeCount;
		public int AlldownloadEpisodeCount;
		public int AllDownloadImageCount ;
		public int DownloadingImageCount ;
		public int FinishedImageCount;
		public bool IsDownloading;
		string _lastDownloadEpisodeName=String.Empty;

		public Comic ()
		{
		}
		public Comic (string name, Uri url,Site site) 
			: this(name,ChineseCharHelper.GetPinyin(name),url,site)
		{
		}
		public Comic (string name,string pinyin, Uri url, Site site)
		{
			// The name is cleaned by FileHelper.ClearFileName because GetPath and CoverImagePath
			// build folder and file names from it.
			this.Name = FileHelper.ClearFileName(name);
			this.Name.PinYinName =pinyin; 
			this.PageUrl = url;
			this.Site = site;
		}

		/// <summary>
		/// Example: with FolderWithSiteName set, Name A and site name S give BasePath/A[S];
		/// otherwise the result is BasePath/A.
		/// </summary>
		public string GetPath ()
		{
			if (Config.FolderWithSiteName) {
				string name = string.Format("{1}[{0}]",this.Site.Name,this.Name);
				return  Path.Combine (Config.BasePath, name);
			}
			return Path.Combine (Config.BasePath, this.Name);
		}

		/// <summary>
		/// An episode whose page matches one already held, per UriHelper.EqualPages, is skipped and
		/// the existing one is kept. The list is sorted again by Index after every call.
		/// </summary>
		public void AddEpisodes (IEnumerable<Episode> episodes)
		{
			lock (this.Episodes) {
				foreach (Episode episode in episodes) {
					if (Episodes.Find (o => UriHelper.EqualPages (o.PageUrl, episode.PageUrl)) == null) {
						Episodes.Add (episode);
					}
				}
				Episodes.Sort ((a, b) =>a.Index.CompareTo (b.Index));
			}
		}

		public void Save ()
		{
			if (OnComicSaveStart != null)
				OnComicSaveStart (this);
			this.IsDownloading = true;
			// ComicList.GetCommonList picks comics whose DownloadTimes is greater than zero.
			this.DownloadTimes += 1;
				
			this.GetData(o=>this.SaveEpisodes());
			if (OnComicSaveEnd != null)
				OnComicSaveEnd (this);

		}
		private void SaveEpisodes(){
			foreach (var eposide in this.Episodes) {
				// += copies the comic's current handler lists, so handlers subscribed to the comic
				// later are not forwarded to this episode. Removing before adding keeps a comic
				// saved again from telling each event once more per save.
				eposide.OnImageSaveStart-=OnImageSaveStart;
				eposide.OnImageSaveStart+=OnImageSaveStart;
				eposide.OnImageSaveEnd-=OnImageSaveEnd;
				eposide.OnImageSaveEnd+=OnImageSaveEnd;
				eposide.OnEpisodeSaveStart-=OnEpisodeSaveStart;
				eposide.OnEpisodeSaveStart+=OnEpisodeSaveStart;
				eposide.OnEpisodeSaveEnd-=OnEpisodeSaveEnd;
				eposide.OnEpisodeSaveEnd+=OnEpisodeSaveEnd;
				eposide.Save ();
			}
		}

		/// <summary>
		/// Needs both at least one episode and a non-empty Author.
		/// </summary>
		public override bool IsFilled {
			get {
				if (this.Episodes.Count == 0)
					return false;
				if (string.IsNullOrEmpty (this.Author))
					return false;
				return true;
			}
		}
	
		protected override void FillData ()
		{	
			SystemStatus.AnalyseingComicCount++;
			// The page carries this comic, so analyzers such as U17Analyzer.FillComic write into
			// this object through ComicPage.Comic.
			var comicPage = new ComicPage (){ Url=this.PageUrl,Comic=this,Site = this.Site };
			comicPage.RunAnalyseNoThread ();
			SystemStatus.AnalyseingComicCount--;
		}
		
		protected override ThreadPool ThreadPool {
			get {
				return ThreadPoolFactory.ThreadPoolForComic;
			}
		}
		
		protected override object ThreadKey {
			get {
				return this;
			}
		}
		#region for download

		/// <summary>
		/// Example: downloading, no episodes being analysed, 10 images in all and 10 finished gives
		/// true, while 9 finished gives false. It stays false until Save sets IsDownloading.
		/// </summary>
		public bool IsDownloadDone{
			get{				
				bool ret = this.IsDownloading;
				ret = ret && (this.AnalysingEpisodeCount == 0);
				ret = ret && (this.AllDownloadImageCount == this.FinishedImageCount);  
				return ret;
			}
		}

		public bool IsStopped { get; set; }

		public int DownloadTimes{get;set;}

		public int EpisodeDownloadTimes{get;set;}

		/// <summary>
		/// Prefers the episode's name, then the stored name, then a fixed placeholder text. The
		/// setter only changes the stored fallback.
		/// </summary>
		public string LastDownloadEpisodeName{
			get{
				if (LastDownloadEpisode == null) {
					if (String.IsNullOrEmpty (_lastDownloadEpisodeName))
						return "没有记录";
					else
						return _lastDownloadEpisodeName;
				} else {
					return LastDownloadEpisode.Name;
				}
			}
			set{
				_lastDownloadEpisodeName=value;
			}
		}
		public Episode LastDownloadEpisode{get;set;}

		public bool IsFavourite {
			get;
			set;
		}

		#endregion

		#region for Hash
		public override int GetHashCode ()
		{
			StringBuilder builder = new StringBuilder (this.Name.ToString());
			builder.Append (this.Site.Name);
			return builder.ToString ().GetHashCode ();
		}
		#endregion

		#region for Inform
		public bool IsInformed { get; set; }

		Informer _informer {
			get;
			set;
		}

		public Episode NewestEpisode{ get; set; }

		/// <summary>
		/// StopInform runs first, so the comic holds one informer at a time.
		/// </summary>
		public void StartInform (int second, NewEpisodeEvent onNewEpisode, bool isDownload)
		{
			this.StopInform ();
			this._informer = new Informer (this, second, onNewEpisode, isDownload);
		}

		public void StopInform ()
		{
			if (this._informer != null) {
				this._informer.Stop ();
				this._informer = null;
			}
		}

		/// <summary>
		/// Takes a snapshot of the episodes and refills them. If the count grew, it scans from the
		/// end for the first episode missing from the snapshot and makes it NewestEpisode. Example:
		/// 5 before and 7 after checks position 6 first. If the count did not grow, NewestEpisode
		/// stays as FillData left it.
		/// </summary>
		public void Refresh(){
			Episode[] exsitsEpisodes = new Episode[this.Episodes.Count];
			this.Episodes.CopyTo (exsitsEpisodes);
			this.FillData ();
			if (this.Episodes.Count > exsitsEpisodes.Length) {
				for(int i=Episodes.Count-1;i>=0;i--){
					Episode epi = Episodes[i];
					if(!exsitsEpisodes.Contains(epi)){
						this.NewestEpisode=epi;
						return;
					}
				}
			}
		}

		#endregion
	}
}
