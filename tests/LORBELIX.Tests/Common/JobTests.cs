/*
 * Tests GenericJob runs in two ways: on a background worker to its result, and when it is aborted
 * while running. The test thread waits on the finishedRun event and on JobBase.currentRunningJob
 * before it reads the job's result. TestHost.MainThread supplies the UI thread and is released in
 * Dispose.
 */
using System;
using System.Threading;
using Common;
using Xunit;

namespace LORBELIX.Tests.Common
{
    public class JobTests : IDisposable
    {
        // the program's UI thread, that a job tells of its start and end
        readonly IDisposable mainThread = TestHost.MainThread();
        public void Dispose() { mainThread.Dispose(); }

        /// <summary>
        /// Polls up to 400 times at 25 ms, about 10 s in all, then checks the condition once more
        /// so a timeout fails the test.
        /// </summary>
        static void WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 400 && !done(); i++) Thread.Sleep(25);
            Assert.True(done(), "timed out");
        }

        [Fact]
        public void GenericJobRunsOnTheWorkerToItsResult()
        {
            var job = new GenericJob<int>(() => 42);
            job.MakeBackground();
            var finished = new ManualResetEventSlim();
            job.finishedRun += (s, e) => finished.Set();
            job.asynchronousRun();
            Assert.True(finished.Wait(10000));
            // The job's result is read only once it is no longer the current running job, so the
            // run has fully ended.
            WaitUntil(() => JobBase.currentRunningJob != job);
            Assert.True(job.result);
            Assert.Equal(42, job.returnValue);

            // A bool function's false fails the job; a synchronous run through the empty progress sink
            var failing = new GenericJob<bool>(() => false);
            // Runs the job on the calling thread, so its result can be read right away without
            // waiting.
            new EmptyProcessingProgress().perform(failing);
            Assert.False(failing.result);
        }

        [Fact]
        public void AbortStopsARunningJobAndFailsIt()
        {
            var started = new ManualResetEventSlim();
            bool sawAbort = false;
            var job = new GenericJob<bool>(() =>
            {
                started.Set();
                // The job stays busy for up to 10 s, checking UIHook.abort on each 25 ms pass, so
                // the abort below lands while it is still running.
                for (int i = 0; i < 400 && !UIHook.abort; i++) Thread.Sleep(25);
                sawAbort = UIHook.abort;
                return true;
            });
            bool? resultWhenFinished = null;
            job.finishedRun += (s, e) => resultWhenFinished = job.result;
            job.MakeBackground();
            job.asynchronousRun();
            Assert.True(started.Wait(10000));
            // UIHook.abort is expected to become true here, which ends the loop in the job's
            // function.
            JobBase.abort();
            WaitUntil(() => JobBase.currentRunningJob != job);
            Assert.True(sawAbort);
            Assert.False(job.result);
            Assert.False(resultWhenFinished); // finishedRun handlers see the aborted result
            Assert.False(UIHook.abort); // reset for the next job
        }
    }
}
