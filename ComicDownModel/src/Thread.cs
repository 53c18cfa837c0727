/*
 * Wraps a system thread around a work delegate. Run starts a new background thread that raises
 * OnStart, runs the work and raises OnEnd, in that order; if the work throws, OnEnd is not raised.
 * Key is a free tag for the owner, and the static Run starts a throwaway instance.
 */
namespace ComicDown.Model
{
    public class Thread
    {
        public object Key { get; set; }
        private ThreadEvent _work { get; set; }
        private System.Threading.Thread _thread { get; set; }

        public Thread(ThreadEvent work)
        {
            _work = work;
        }

        public System.Threading.ThreadState State {
            get {
                if (_thread != null) return _thread.ThreadState;
                return System.Threading.ThreadState.Unstarted;
            }
        }

        public bool IsRunning
        {
            get {
                // True once Run has been called, and it stays true after the thread finishes.
                if (_thread == null) return false;
                return true;
            }
        }

        public void Run()
        {
            _thread = new System.Threading.Thread(
                delegate(object obj)
                {
                    if (OnStart != null) OnStart();
                    if (_work != null) _work();
                    if (OnEnd != null) OnEnd();
                }    
            );
            // Background threads do not keep the process alive when it exits.
            _thread.IsBackground = true;
            _thread.Start();
        }

        public void Stop()
        {
            if (_thread == null) return;
            try
            {
                _thread.Abort();
            }
            catch(System.Threading.ThreadStateException)
            {
                // When Abort raises ThreadStateException, the thread is resumed instead.
                _thread.Resume();
            }
        }

        public static void Run(ThreadEvent work)
        {
            new Thread(work).Run();
        }

        public event ThreadEvent OnStart;
        public event ThreadEvent OnEnd;
    }
}
