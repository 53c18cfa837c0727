/*
 * Tests that ComicDown.Model.ThreadPool queues jobs by key and drops queued jobs when a key is
 * stopped. Each test blocks the first job on a gate so that the later jobs stay queued while the
 * test checks or stops them. It then releases the gate and waits for the pool to empty before
 * reading the shared list, which records the order the jobs ran in.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;
using ThreadPool = ComicDown.Model.ThreadPool;

namespace ComicDownModel.Tests
{
    public class ThreadPoolTests
    {
        [Fact]
        public void KeysWaitTheirTurnAndStopDropsAKeysJobs()
        {
            // The first "a" job sets started and then blocks on gate, so once started fires the
            // other five jobs are all still queued, which the WaitingCount of 5 confirms.
            var pool = new ThreadPool(1, 1);
            var started = new ManualResetEvent(false);
            var gate = new ManualResetEvent(false);
            var ran = new List<string>();
            pool.Add("a", o => { started.Set(); gate.WaitOne(); lock (ran) ran.Add("a1"); });
            pool.Add("b", o => { lock (ran) ran.Add("b1"); });
            pool.Add("a", o => { lock (ran) ran.Add("a2"); });
            pool.Add("c", o => { lock (ran) ran.Add("c1"); });
            pool.Add(o => { lock (ran) ran.Add("keyless"); });
            pool.Add("c", o => { lock (ran) ran.Add("c2"); });
            started.WaitOne();
            Assert.Equal(5, pool.WaitingCount);

            // Stop runs while a1 is still blocked, so c1 and c2 are dropped before they can start.
            // The expected order puts a2 ahead of b1, so a key's later job must run before jobs of
            // other keys that were queued earlier.
            pool.Stop("c");
            gate.Set();
            TestPlace.WaitUntil(() => pool.RunningCount + pool.WaitingCount == 0);
            Assert.Equal(new[] { "a1", "a2", "b1", "keyless" }, ran);
        }

        [Fact]
        public void AStoppedKeyRunsWhatIsAddedLater()
        {
            var pool = new ThreadPool(1, 1);
            var started = new ManualResetEvent(false);
            var gate = new ManualResetEvent(false);
            var ran = new List<string>();
            pool.Add("a", o => { started.Set(); gate.WaitOne(); });
            pool.Add("a", o => { lock (ran) ran.Add("dropped"); });
            started.WaitOne();

            // StopAll drops the queued "dropped" job while the first job is still blocked on gate.
            pool.StopAll();
            gate.Set();
            TestPlace.WaitUntil(() => pool.RunningCount + pool.WaitingCount == 0);
            // The stopped key must still accept new work, so only "again" may ever appear in the
            // list.
            pool.Add("a", o => { lock (ran) ran.Add("again"); });
            TestPlace.WaitUntil(() => ran.Count > 0, 5);
            Assert.Equal(new[] { "again" }, ran);
        }
    }
}
