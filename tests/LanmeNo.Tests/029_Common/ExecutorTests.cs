/*
 * Checks two executors. TaskExecutor looks up an executor stored in the app domain under a named
 * slot: it runs the task at once until an executor is set, and afterwards hands the task to that
 * executor. Debouncer runs only the last action of calls that come inside its delay.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Common.Excecutors.Debouncers;
using Xunit;

namespace LanmeNo.Tests.Common
{
    public class ExecutorTests
    {
        [Fact]
        public void Tasks_go_to_the_executor_stored_in_the_app_domain_or_run_at_once()
        {
            // A fresh slot name on each run keeps app-domain data from an earlier run out of this
            // test.
            string slot = "lanmeno-test-executor-" + Guid.NewGuid();
            var ran = new List<string>();

            // No executor is stored in the slot yet, so the task runs at once.
            TaskExecutor.ExecuteTaskModalOrModless(() => ran.Add("direct"), slot);
            // From here on, the executor logs "queued" before it runs each task it receives.
            TaskExecutor.SetModellesTaskExecutor(task => { ran.Add("queued"); task(); }, slot);
            TaskExecutor.ExecuteTaskModalOrModless(() => ran.Add("through executor"), slot);

            Assert.Equal(new[] { "direct", "queued", "through executor" }, ran);
        }

        [Fact]
        public void Debouncer_runs_only_the_last_of_quick_calls()
        {
            // The delay is 1000 ms.
            var debouncer = new Debouncer(1000);
            int first = 0, last = 0;

            debouncer.Debounce(() => Interlocked.Increment(ref first));
            Thread.Sleep(30);
            // This call comes 30 ms after the first, well inside the delay, so the first action is
            // dropped.
            debouncer.Debounce(() => Interlocked.Increment(ref last));

            SpinWait.SpinUntil(() => Volatile.Read(ref last) > 0, 5000);
            // The extra 200 ms gives a dropped first action time to fire late if it were still
            // pending.
            Thread.Sleep(200);
            Assert.Equal(0, first);
            Assert.Equal(1, last);
        }
    }
}
