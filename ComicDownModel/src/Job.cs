using System.Threading;

namespace ComicDown.Model
{
    /// <summary>
    /// One queued piece of work and the key it runs under.
    /// </summary>
    public class Job
    {
        public object Key { get; private set; }
        private readonly WaitCallback _callback;

        public Job(object key, WaitCallback callback)
        {
            Key = key;
            _callback = callback;
        }

        public void Run()
        {
            _callback(Key);
        }
    }
}
