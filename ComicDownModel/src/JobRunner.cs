/*
 * Runs queued jobs on at most a fixed number of worker threads. Add enqueues a job and, if a slot
 * is free, fills the free slots with workers that dequeue and run jobs until the queue is empty.
 * When a worker ends, it leaves the running list, and GetNewJobs either restarts workers on jobs
 * still waiting or, once the runner is idle, takes the next job queue from the shared ThreadPool.
 * Stop empties the queue and marks the running workers' slot keys, so each worker leaves its loop
 * before its next job; a job already running is not interrupted.
 */
using System.Collections.Generic;

namespace ComicDown.Model
{
    public class JobRunner
    {
        #region private var
        protected ThreadPool _threadPool;
        /// <summary>
        /// Slot keys of workers asked to stop. A worker checks this list before each job and
        /// removes its own key when it acts on it.
        /// </summary>
        protected List<object> _abortedList;
        /// <summary>
        /// The Key of the most recently added job, reset to null when the runner goes idle.
        /// </summary>
        protected object _key;
        protected Queue<Job> _waitingList;
        protected List<Thread> _runningList;
        protected readonly int _threadLimit;
        #endregion

        #region constructors
        public JobRunner(ThreadPool threadPool, int limit)
        {
            _threadPool = threadPool;
            _threadLimit = limit;
            _waitingList = new Queue<Job>();
            _runningList = new List<Thread>(_threadLimit);
            _abortedList = new List<object>();
        }
        #endregion

        #region properties
        public object Key { get { return _key; } }
        public int WaitingCount { get { return _waitingList.Count; } }
        public int RunningCount { get { return _runningList.Count; } }
        public int ThreadLimit { get { return _threadLimit; } }
        #endregion

        #region methods
        /// <summary>
        /// 加入一项任务
        /// </summary>
        /// <param name="job"></param>
        public void Add(Job job)
        {
            if (job == null) return;

            lock (_waitingList)
            {
                _key = job.Key;
                _waitingList.Enqueue(job);
            }

            //超过线程限制，则返回
            if (RunningCount >= ThreadLimit) return;

            //工作
            Run();
        }

        /// <summary>
        /// 开始处理任务
        /// </summary>
        protected void Run()
        {
            InitRunningList();

            lock (_runningList)
            {
                foreach (Thread thread in _runningList)
                {
                    // Threads that have already been run are skipped, because Thread.IsRunning
                    // stays true after a run, so only the workers just created are started.
                    if (!thread.IsRunning) thread.Run();
                }
            }
        }

        private void InitRunningList()
        {
            // Creates one worker for each free slot, keyed by its slot number. With a limit of 3
            // and no running threads, it makes workers 0, 1 and 2.
            for (int i = RunningCount; i < ThreadLimit; i++)
            {
                object threadKey = i;
                var ts = new ThreadEvent(delegate()
                {
                    while (WaitingCount > 0)
                    {
                        //检查是否已被中断
                        lock (_abortedList)
                        {
                            if (_abortedList.Contains(threadKey))
                            {
                                _abortedList.Remove(threadKey);
                                break;
                            }
                        }

                        Job job = null;
                        lock (_waitingList)
                        {
                            // The count is checked again inside the lock because another worker
                            // may have taken the last job after the loop condition was tested.
                            if (WaitingCount > 0) job = _waitingList.Dequeue();
                        }

                        if (job != null) job.Run();
                    }
                });

                Thread thread = new Thread(ts);
                thread.Key = threadKey;
                // OnEnd is raised after the work delegate returns, so this handler runs on the
                // worker's own thread.
                thread.OnEnd += delegate()
                {
                    lock (_runningList)
                    {
                        _runningList.Remove(thread);
                        // A stop that came as the thread ended must not stop the next thread of
                        // its slot.
                        lock (_abortedList)
                        {
                            _abortedList.Remove(thread.Key);
                        }
                    }

                    GetNewJobs();
                };
                lock (_runningList)
                {
                    _runningList.Add(thread);
                }
            }
        }

        /// <summary>
        /// 获取新的任务
        /// </summary>
        protected void GetNewJobs()
        {
            // Under the pool's lock, as the pool adds jobs, so that two threads ending at once
            // neither both take a queue nor both start threads.
            lock (_threadPool)
            {
                // Jobs left waiting by threads that were stopped, or that ended as they came, run
                // on new threads.
                if (RunningCount == 0 && WaitingCount > 0) Run();
                if (RunningCount == 0 && WaitingCount == 0)
                {
                    // With nothing running or waiting, the runner takes the pool's next job queue,
                    // and Add sets Key again and starts workers for it. A null queue leaves the
                    // runner idle with a null Key.
                    _key = null;
                    Queue<Job> jobs = _threadPool.GetNextJobQueue();
                    if (jobs == null) return;
                    foreach (var job in jobs)
                    {
                        Add(job);
                    }
                }
            }
        }

        /// <summary>
        /// 中止任务
        /// </summary>
        public void Stop()
        {
            lock (_waitingList)
            {
                // Clearing the queue first means workers find no further jobs even if they get
                // past the stop check.
                _waitingList.Clear();
            }

            lock (_runningList)
            {
                foreach (Thread thread in _runningList)
                {
                    lock (_abortedList)
                    {
                        if (!_abortedList.Contains(thread.Key))
                            _abortedList.Add(thread.Key);
                    }
                }
            }

        }
        #endregion
    }
}
