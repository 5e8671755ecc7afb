/*
 * Exercises the UnityThreading extensions without an engine: RunAsync on actions, funcs,
 * enumerators and methods named by string, deferred AsTask tasks, the two ForEach helpers, and
 * NullDispatcher's inline dispatch. WaitFor blocks on an event that the task's WhenEnded callback
 * sets. Parallel test execution is turned off for the whole assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityThreading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UnityThreadingTests
{
    static void WaitFor(Task task)
    {
        ManualResetEventSlim ended = new ManualResetEventSlim();
        task.WhenEnded(ended.Set);
        // Wait returns false after 5 s, so a task that never ends fails the test instead of
        // hanging it.
        Assert.True(ended.Wait(5000));
    }

    [Fact]
    public void RunAsyncRunsActionsAndFuncsOnWorkerThreads()
    {
        int caller = Environment.CurrentManagedThreadId;
        // ranOn starts equal to the caller's thread id, so an action that never ran also fails the
        // NotEqual check.
        int ranOn = caller;
        Action action = () => ranOn = Environment.CurrentManagedThreadId;
        WaitFor(action.RunAsync());
        Assert.NotEqual(caller, ranOn);

        Func<int> func = () => 6 * 7;
        Assert.Equal(42, func.RunAsync().Result);
        Assert.Equal(42, func.RunAsync(new TaskDistributor()).Result);

        Func<int> failing = () => { throw new InvalidOperationException("kept"); };
        // Result rethrows the func's exception with its own type and message, not wrapped.
        Assert.Equal("kept", Assert.Throws<InvalidOperationException>(() => failing.RunAsync().Result).Message);
    }

    [Fact]
    public void AsTaskDoesNotRunUntilDispatched()
    {
        int runs = 0;
        Action action = () => runs++;
        Task task = action.AsTask();
        Func<int> func = () => ++runs;
        Task<int> funcTask = func.AsTask();
        // AsTask only wraps the delegate; neither task has run yet.
        Assert.Equal(0, runs);

        NullDispatcher.Null.Dispatch(task);
        Assert.Equal(1, runs);
        // Run(null) executes the func on the calling thread. Runs is 1 from the dispatch, so the
        // func returns 2.
        Assert.Equal(2, funcTask.Run(null).Result);
    }

    [Fact]
    public void ParallelForEachRunsEveryElementAndKeepsSourceOrder()
    {
        int[] source = { 3, 1, 4, 1, 5, 9, 2, 6 };
        List<Task<int>> tasks = source.ParallelForEach(x => x * 10, UnityThreadHelper.TaskDistributor).ToList();
        // Results come back in source order, duplicates included, however the distributor
        // schedules the work.
        Assert.Equal(source.Select(x => x * 10), tasks.Select(t => t.Result));
    }

    [Fact]
    public void SequentialForEachRunsOneAfterAnotherInSourceOrder()
    {
        List<int> order = new List<int>();
        int running = 0;
        bool overlapped = false;
        List<Task<int>> tasks = Enumerable.Range(0, 6).SequentialForEach(x =>
        {
            // The counter goes above 1 only if two elements run at once. The 5 ms sleep widens
            // that window.
            if (Interlocked.Increment(ref running) > 1) overlapped = true;
            Thread.Sleep(5);
            lock (order) order.Add(x);
            Interlocked.Decrement(ref running);
            return x;
        }, new TaskDistributor()).ToList();
        // The last task returns 5 only once all six elements have run.
        Assert.Equal(5, tasks.Last().Result);
        Assert.Equal(Enumerable.Range(0, 6), order);
        Assert.False(overlapped);
    }

    class Calculator
    {
        int Add(int a, int b) { return a + b; }
    }

    [Fact]
    public void RunAsyncCallsAMethodByNameAndRefusesAnUnknownName()
    {
        Calculator calculator = new Calculator();
        // Add is private to Calculator, yet it is found by name and returns 5.
        Assert.Equal(5, calculator.RunAsync<int>("Add", UnityThreadHelper.TaskDistributor, 2, 3).Result);
        // An unknown method name throws straight from the call, before any task exists.
        Assert.Throws<MissingMethodException>(() => calculator.RunAsync("Subtract", 2, 3));
    }

    static IEnumerator Steps(List<string> log)
    {
        log.Add("outer start");
        // A yielded inner enumerator runs to its end before the outer one resumes.
        yield return Inner(log);
        log.Add("outer end");
    }

    static IEnumerator Inner(List<string> log)
    {
        log.Add("inner");
        yield return null;
    }

    [Fact]
    public void RunAsyncRunsAnEnumeratorToItsEnd()
    {
        List<string> log = new List<string>();
        WaitFor(Steps(log).RunAsync());
        Assert.Equal(new[] { "outer start", "inner", "outer end" }, log);
    }

    [Fact]
    public void NullDispatcherRunsAtOnceOnTheCallingThread()
    {
        int ranOn = 0;
        Task task = NullDispatcher.Null.Dispatch(() => { ranOn = Environment.CurrentManagedThreadId; });
        // Dispatch runs the action before returning, on the same thread.
        Assert.Equal(Environment.CurrentManagedThreadId, ranOn);
        bool endedAlready = false;
        task.WhenEnded(() => endedAlready = true);
        // WhenEnded on a task that has already ended calls back at once.
        Assert.True(endedAlready);
    }
}
