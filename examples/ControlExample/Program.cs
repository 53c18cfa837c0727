// Example of the control library: a form that hosts ComicViewControl and shows the first comic of
// a site read through the comic sites' stand-in. Its start button downloads the comic into the
// current folder and prints the files once the download pools are idle.
// Usage: ControlExample.exe <stand-in port> [site name]
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComicDown.Model;
using UIControl.Controls;

namespace ControlExample
{
    public class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Config.ProxySelectIndex = 2;
            Config.ProxyAddress = "127.0.0.1";
            Config.ProxyPort = args[0];
            NetworkConfig.SetProxy(Config.ProxyAddress, Config.ProxyPort, "", "");
            Site site = SystemData.SiteList.First(o => o.Name == (args.Length > 1 ? args[1] : "漫点"));

            var view = new ComicViewControl();
            var form = new Form() { Text = "ComicViewControl", ClientSize = view.Size };
            form.Controls.Add(view);
            Comic comic = null;

            form.Shown += (o, e) =>
            {
                view.ShowLoading();
                site.OnComicsAdded += s =>
                {
                    if (comic != null) return;
                    comic = s.Comics[0];
                    comic.GetData(d => form.BeginInvoke(new Action(() =>
                    {
                        view.SetComic(comic);
                        view.HideLoading();
                        Console.WriteLine("{0}: {1}, {2}, newest {3}", comic.Name, comic.Author, comic.FinishStatus, comic.Newest);
                    })));
                };
                site.LoadComics();
            };

            var pools = new[] { ThreadPoolFactory.ThreadPoolForComic, ThreadPoolFactory.ThreadPoolForEpisode,
                ThreadPoolFactory.ThreadPoolForImageAnalyze, ThreadPoolFactory.ThreadPoolForImageDownload };
            var timer = new Timer() { Interval = 500 };
            timer.Tick += (o, e) =>
            {
                if (pools.Any(p => p.RunningCount + p.WaitingCount > 0)) return;
                timer.Stop();
                view.FinishDownload();
                foreach (var file in Directory.GetFiles(comic.GetPath(), "*", SearchOption.AllDirectories).OrderBy(f => f))
                {
                    Console.WriteLine(file);
                }
            };
            view.OnStartClicked += () =>
            {
                if (comic == null) return;
                comic.Save();
                view.BeginDownload();
                timer.Start();
            };

            Application.Run(form);
        }
    }
}
