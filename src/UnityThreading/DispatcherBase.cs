/*
 * Wraps actions and functions in tasks, then passes each to the subclass's AddTask after its
 * access check, returning the task so callers can read its result.
 */
using System;

namespace UnityThreading
{
    public abstract class DispatcherBase
    {
        public Task Dispatch(Action action)
        {
            return Dispatch(Task.Create(action));
        }

        public Task<T> Dispatch<T>(Func<T> function)
        {
            Task<T> task = Task.Create(function);
            Dispatch(task);
            return task;
        }

        public Task Dispatch(Task task)
        {
            // A check that throws stops the task before AddTask sees it.
            CheckAccessLimitation();
            AddTask(task);
            return task;
        }

        protected abstract void CheckAccessLimitation();

        internal abstract void AddTask(Task task);
    }
}
