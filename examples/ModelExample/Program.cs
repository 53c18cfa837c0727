// Example of the model library: one site's catalogue, its first comic's details and its download,
// all through the comic sites' stand-in.
// Usage: ModelExample.exe <stand-in port> <site name>
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ComicDown.Model;

namespace ModelExample
{
    public class Program
    {
        public static void Main(string[] args)
        {
            NetworkConfig.SetProxy("127.0.0.1", args[0], "", "");
            Config.BasePath = Environment.CurrentDirectory;
            Site site = SystemData.SiteList.First(o => o.Name == args[1]);

            // The catalogue loads in the background; it is taken as loaded once it stops growing.
            site.LoadComics();
            int count = -1;
            while (count != site.Comics.Count || count == 0)
            {
                count = site.Comics.Count;
                System.Threading.Thread.Sleep(1000);
            }
            Console.WriteLine("{0}: {1}", site.Name, string.Join(", ", site.GetComicNameList()));

            Comic comic = site.Comics[0];
            var filled = new ManualResetEvent(false);
            comic.GetData(o => filled.Set());
            filled.WaitOne();
            Console.WriteLine("{0} by {1}, {2}, cover {3}", comic.Name, comic.Author, comic.FinishStatus, comic.CoverImageUri);
            Console.WriteLine(comic.Introduction);
            Console.WriteLine("Episodes: {0}; newest: {1}", string.Join(", ", comic.Episodes.Select(o => o.Name)), comic.Newest);

            comic.Save();
            var pools = new[] { ThreadPoolFactory.ThreadPoolForComic, ThreadPoolFactory.ThreadPoolForEpisode,
                ThreadPoolFactory.ThreadPoolForImageAnalyze, ThreadPoolFactory.ThreadPoolForImageDownload };
            do System.Threading.Thread.Sleep(500);
            while (pools.Any(o => o.RunningCount + o.WaitingCount > 0));
            foreach (var file in Directory.GetFiles(comic.GetPath(), "*", SearchOption.AllDirectories).OrderBy(o => o))
            {
                Console.WriteLine("{0} ({1} bytes)", file, new FileInfo(file).Length);
            }
        }
    }
}
