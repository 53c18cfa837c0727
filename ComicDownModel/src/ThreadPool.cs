using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ComicDown.Model
{
    /// <summary>
    /// Up to runnerLimit JobRunners, each running one key's jobs on up to threadLimit threads.
    /// A key's jobs go to the runner that holds that key; when none does and no runner is free,
    /// they wait in a queue of their own until a runner goes idle.
    /// </summary>
    public class ThreadPool
    {
        /// <summary>
        /// The key of keyless jobs, as a Dictionary holds no null key.
        /// </summary>
        private static readonly object NoKey = new object();

        private readonly int _runnerLimit;
        private readonly int _threadLimit;
        private readonly List<JobRunner> _runners = new List<JobRunner>();
        private readonly List<object> _waitingKeys = new List<object>();
        private readonly Dictionary<object, Queue<Job>> _waitingJobs = new Dictionary<object, Queue<Job>>();

        public ThreadPool(int runnerLimit, int threadLimit)
        {
            _runnerLimit = runnerLimit;
            _threadLimit = threadLimit;
        }

        public int RunningCount
        {
            get { lock (this) return _runners.Sum(o => o.RunningCount); }
        }

        public int WaitingCount
        {
            get { lock (this) return _runners.Sum(o => o.WaitingCount) + _waitingJobs.Values.Sum(o => o.Count); }
        }

        public void Add(WaitCallback callback)
        {
            Add(null, callback);
        }

        public void Add(object key, WaitCallback callback)
        {
            var job = new Job(key ?? NoKey, callback);
            JobRunner runner;
            lock (this)
            {
                runner = _runners.Find(o => job.Key.Equals(o.Key));
                if (runner == null && !_waitingJobs.ContainsKey(job.Key))
                {
                    runner = _runners.Find(o => o.Key == null && o.RunningCount == 0 && o.WaitingCount == 0);
                    if (runner == null && _runners.Count < _runnerLimit)
                    {
                        runner = new JobRunner(this, _threadLimit);
                        _runners.Add(runner);
                    }
                }
                if (runner == null)
                {
                    if (!_waitingJobs.ContainsKey(job.Key))
                    {
                        _waitingKeys.Add(job.Key);
                        _waitingJobs[job.Key] = new Queue<Job>();
                    }
                    _waitingJobs[job.Key].Enqueue(job);
                    return;
                }
                runner.Add(job);
            }
        }

        /// <summary>
        /// Hands an idle runner the longest waiting key's queue, or null when none waits.
        /// </summary>
        public Queue<Job> GetNextJobQueue()
        {
            lock (this)
            {
                if (_waitingKeys.Count == 0) return null;
                object key = _waitingKeys[0];
                _waitingKeys.RemoveAt(0);
                Queue<Job> jobs = _waitingJobs[key];
                _waitingJobs.Remove(key);
                return jobs;
            }
        }

        /// <summary>
        /// Drops the key's waiting jobs and stops its runner; a job already running ends first.
        /// </summary>
        public void Stop(object key)
        {
            lock (this)
            {
                _waitingKeys.Remove(key);
                _waitingJobs.Remove(key);
                foreach (var runner in _runners.Where(o => key.Equals(o.Key)))
                {
                    runner.Stop();
                }
            }
        }

        public void StopAll()
        {
            lock (this)
            {
                _waitingKeys.Clear();
                _waitingJobs.Clear();
                foreach (var runner in _runners)
                {
                    runner.Stop();
                }
            }
        }
    }
}
