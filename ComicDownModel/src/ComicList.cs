/*
 * A list of comics that keeps itself sorted by name and calls Update on each attached observer
 * after adds. The duplicate-checked AddRange turns away a comic that matches one already held, and
 * the filtered views are built as new ComicList instances.
 */
using System.Collections.Generic;
using Utilities;
using System.Collections;
using System.Linq;
using System;
namespace ComicDown.Model
{
	public class ComicList : List<Comic> ,IObservable
	{
		private List<IObserver<IObservable>> Observers = new List<IObserver<IObservable>> ();
		public ComicList ()
		{
		}
		public ComicList (IEnumerable<Comic> list)
		{
			this.AddRange (list);
		}
		public ComicList (IEnumerable<Comic> list,bool IsCheckDuplicate)
		{
			this.AddRange (list,IsCheckDuplicate);
		}
		/// <summary>
		/// With IsCheck true this uses the duplicate-checked AddRange. With false it appends
		/// everything unchecked and always sorts and notifies, even for an empty range.
		/// </summary>
		public void AddRange(IEnumerable<Comic> range,bool IsCheck){
			if(IsCheck){
				this.AddRange(range);
				return;
			}
			base.AddRange(range);

			this.Sort ((a, b) => a.Name.CompareTo (b.Name));
			this.Notify ();
		}
		/// <summary>
		/// Hides List.AddRange, so calls made through a List&lt;Comic&gt; reference skip the
		/// duplicate check. A comic counts as a duplicate when both the name string and the page
		/// match. Calls run one at a time, as the pages of several sites add at once.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public new void AddRange(IEnumerable<Comic> range)
		{
			// Counts the accepted comics, so an add that changes nothing neither sorts nor
			// notifies.
			int c = 0;
			foreach (var comic in range) {
				// Find also sees comics added earlier in this call, so repeats inside the range
				// are dropped as well.
				if (this.Find (o=>o.Name.Name.Equals(comic.Name.Name)&&UriHelper.EqualPages(o.PageUrl,comic.PageUrl)) == null) {
					base.Add (comic);
					c++;
				}
			}
			
			if (c > 0) {
				this.Sort ((a, b) => a.Name.CompareTo (b.Name));
				this.Notify ();
			}

		}
		public ComicList FindAll(string filter)
		{
			// An empty filter returns this same instance rather than a copy.
			if (string.IsNullOrEmpty (filter))
				return this;
			return new ComicList(this.FindAll(o => o.Name.Contains(filter)),false);
		}


		public ComicList GetCommonList ()
		{
			ComicCommonComparer comparer = new ComicCommonComparer ();

			return new ComicList(this.Where(o=>o.DownloadTimes>0).OrderByDescending(o=>o,comparer));
		}

		

		public ComicList GetMarkedList()
		{
			return new ComicList(this.Where(o=>o.IsFavourite));
		}

		public List<string> GetComicNameList ()
		{
			return GetComicNameList (this);
		}

		/// <summary>
		/// Each Name is added through NameValue's conversion to string.
		/// </summary>
		public static List<string> GetComicNameList (List<Comic> comics)
		{
			List<string> list = new List<string> ();
			foreach (var comic in comics) {
				list.Add (comic.Name);
			}
			return list;
		}
	
		#region IObservable implementation

		public void Attach (IObserver<IObservable> observer)
		{
			if (!this.Observers.Contains (observer))
				Observers.Add (observer);
		}

		public void Detach (IObserver<IObservable> observer)
		{
			if (this.Observers.Contains (observer))
				Observers.Remove (observer);
		}

		public void Notify ()
		{
			// Observers run on the thread that adds, inside the synchronized AddRange when it is
			// the caller.
			foreach (var observer in this.Observers) {
				observer.Update (this);
			}
		}
		#endregion

	}
}
