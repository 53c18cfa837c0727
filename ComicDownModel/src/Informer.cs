/*
 * Polls a comic for a new episode. On construction it checks once on a background thread and
 * starts a repeating timer that checks again every given number of seconds. Each check compares
 * NewestEpisode.Index before and after Refresh, and calls the handler with the isDownload flag
 * when the index has changed.
 */
using System;
using System.Timers;

namespace ComicDown.Model
{
    public class Informer
    {
        public Informer(Comic comic, int second, NewEpisodeEvent onNewEpisode, bool isDownload)
        {
            _comic = comic;
            // The interval is in milliseconds, so 60 seconds gives 60000; a non-positive value
            // makes the Timer constructor throw.
            _timer = new Timer(second * 1000) { AutoReset = true };
            _onNewEpisode = onNewEpisode;
            _timer.Elapsed += delegate(object o, ElapsedEventArgs e)
            {
                CheckComicNewEpisode(isDownload);
            };

            Thread.Run(new ThreadEvent(() => { CheckComicNewEpisode(isDownload); }));
            Start();
        }

        private void CheckComicNewEpisode(bool isDownload)
        {
            int id = _comic.NewestEpisode.Index;
            _comic.Refresh();

            if (id != _comic.NewestEpisode.Index && _onNewEpisode != null)
            {
                _onNewEpisode(isDownload);
            }
        }

        #region methods
        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop(); 
        }
        #endregion

        #region privates
        private Comic _comic;
        private NewEpisodeEvent _onNewEpisode;
        private Timer _timer;
        #endregion
    }
}
