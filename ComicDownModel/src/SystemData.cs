/*
 * Shared static state: the global comic list, the lists of downloading and informed comics, and a
 * fixed table of sites. The comic list is loaded from SQLite at start. It can be refreshed page by
 * page from Config.ListUrl on its own pool, or gathered from every site's own loading.
 */
using System;
using System.Collections.Generic;
using Utilities;
using System.Linq;
using System.Threading;
using System.Collections;
namespace ComicDown.Model
{
	public static class SystemData
	{
		#region Vars
		public static ComicList ComicList = new ComicList();
		static ThreadPool ThreadPool = new ThreadPool (1,2);
		public static ComicList DownloadingComic = new ComicList();
		public static ComicList InformedComics=new ComicList();
		private static Site[] _siteList;
		
		/// <summary>
		/// Built on first read. GetSite returns the first entry whose domain matches, or null when
		/// none does.
		/// </summary>
		public static Site[] SiteList {
			get {
				if(_siteList ==null)
					_siteList = new Site[]{
					new Site ("漫点", "http://www.comicspot.net/", new ComicPotAnalyzer (),System.Text.Encoding.UTF8),
					new Site ("笨狗漫画", "http://www.bengou.com/", new BenGouAnalyzer (),System.Text.Encoding.UTF8),
					new Site ("漫漫看", "http://www.manmankan.com/", new ManmankanAnalyzer ()),
					new Site ("Kukudm", "http://comic.kukudm.com/", new KuKuDmAnalyzer()),
					new Site ("有妖气", "http://www.u17.com/", new U17Analyzer(),System.Text.Encoding.UTF8),
					new Site ("Veryim", "http://www.veryim.com/", new VeryimAnalyzer(),System.Text.Encoding.UTF8),
					new Site ("动漫屋", "http://www.dm5.com/", new Dm5Analyzer(),System.Text.Encoding.UTF8)
					};
				return _siteList;
			}
		} 
		
		#endregion
		
		#region Method

		public static Site GetSite (Uri comicUri)
		{
			return SiteList.FirstOrDefault (o => UriHelper.IsSameDomain (o.Url, comicUri));
		}

		public static void UpdateComicListToSQLite ()
		{
			// Runs on a separate thread, and UpdatingSqlCount stays non-zero while the write is
			// pending.
			new Thread (() => {
				Interlocked.Increment (ref SystemStatus.UpdatingSqlCount);
				ConfigHelper.SQL.UpdateComics (ComicList);
				Interlocked.Decrement (ref SystemStatus.UpdatingSqlCount);
			}).Run ();
		}

		public static void RefreshComicList (DoneEvent done)
		{
				_refreshComicListFromPage ( 0 ,done);	
		}

		/// <summary>
		/// Each index is queued as one job. The ListPage calls GetNext to queue the next index and
		/// Done to finish. A null Content or any exception calls done instead. Example: job 0
		/// asking for page 1 queues job 1, and so on until a page ends the chain. Always returns 0.
		/// </summary>
		private static int _refreshComicListFromPage (int index,DoneEvent done)
		{
			ThreadPool.Add (delegate(object o) {
				try{
				ListPage page = new ListPage ();
				page.Encoding = System.Text.Encoding.UTF8;
				page.Url = new Uri (Config.ListUrl);
				page.ComicList = SystemData.ComicList;
				page.PageIndex = index;
				page.GetNext =delegate(int i) {
					_refreshComicListFromPage(i,done);
					return 0;
				};
				page.Done = delegate {
					if(done!=null)
						done();
					return 0;
				};
				page.RunAnalyseNoThread ();
				// A page that could not be fetched, like any other failure, ends the list.
				if(page.Content!=null)
					return;
			}catch{}
				if(done!=null)
					done();
			});
			return 0;
		}

		public static void RefreshComicListFromSource ()
		{
			foreach (Site site in SiteList) {
				// Removing before adding keeps one handler on a site however often this is called.
				site.OnComicsAdded-=AddSiteComics;
				site.OnComicsAdded+=AddSiteComics;
				site.LoadComics ();
			}
		}

		private static void AddSiteComics (Site s)
		{
			// Uses the duplicate-checked add because a site may report comics that are already in
			// the list.
			SystemData.ComicList.AddRange (s.Comics);
		}

		#endregion
		
		#region events		
		public delegate void DoneEvent();
		#endregion
		public static void InitComicList(){

			IEnumerable<Comic> list = SQLite.Instance.GetComics ();
			// Replaces the shared list with an unchecked copy of the stored comics.
			SystemData.ComicList = new ComicList(list,false);
		}
	}
}
