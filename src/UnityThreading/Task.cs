using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityThreading
{
    /// <summary>
    /// One piece of work that a dispatcher runs once. It keeps the exception its body threw and
    /// runs the WhenEnded actions when it ends.
    /// </summary>
    public abstract class Task
    {
        /// <summary>
        /// The result of a task that returns nothing.
        /// </summary>
        public struct Unit
        {
        }

        readonly object sync = new object();
        readonly List<Action> endedActions = new List<Action>();
        bool hasEnded;
        protected Exception exception;

        public static Task Create(Action action)
        {
            return Create(() => { action(); return default(Unit); });
        }

        /// <summary>
        /// The task runs the enumerator to its end; an IEnumerator it yields is run in turn.
        /// </summary>
        public static Task Create(IEnumerator enumerator)
        {
            return Create(() => { RunToEnd(enumerator); return default(Unit); });
        }

        public static Task<T> Create<T>(Func<T> function)
        {
            return new Task<T>(function);
        }

        /// <summary>
        /// Finds the method by name on that's type; an unknown name throws here, not when the task
        /// runs.
        /// </summary>
        public static Task<T> Create<T>(object that, string methodName, params object[] args)
        {
            MethodInfo method = that.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                throw new MissingMethodException(that.GetType().Name, methodName);
            return new Task<T>(() => (T)method.Invoke(that, args));
        }

        static void RunToEnd(IEnumerator enumerator)
        {
            while (enumerator.MoveNext())
            {
                IEnumerator inner = enumerator.Current as IEnumerator;
                if (inner != null)
                    RunToEnd(inner);
            }
        }

        /// <summary>
        /// Runs the action when the task ends, or at once if it has ended.
        /// </summary>
        public void WhenEnded(Action action)
        {
            lock (sync)
            {
                if (!hasEnded)
                {
                    endedActions.Add(action);
                    return;
                }
            }
            action();
        }

        protected abstract void Do();

        /// <summary>
        /// Runs the body on the calling thread, keeps its exception, marks the task ended and runs
        /// the WhenEnded actions.
        /// </summary>
        internal void DoInternal()
        {
            try
            {
                Do();
            }
            catch (Exception e)
            {
                exception = e;
            }
            Action[] actions;
            lock (sync)
            {
                hasEnded = true;
                actions = endedActions.ToArray();
                endedActions.Clear();
                Monitor.PulseAll(sync);
            }
            foreach (Action action in actions)
                action();
        }

        protected void WaitForEnd()
        {
            lock (sync)
            {
                while (!hasEnded)
                    Monitor.Wait(sync);
            }
        }
    }

    public class Task<T> : Task
    {
        readonly Func<T> function;
        T result;

        public Task(Func<T> function)
        {
            this.function = function;
        }

        protected override void Do()
        {
            result = function();
        }

        /// <summary>
        /// A null target runs the task at once on the calling thread.
        /// </summary>
        public Task<T> Run(TaskDistributor target)
        {
            if (target == null)
                NullDispatcher.Null.Dispatch(this);
            else
                target.Dispatch(this);
            return this;
        }

        /// <summary>
        /// Waits for the end and rethrows the task's exception.
        /// </summary>
        public T Result
        {
            get
            {
                WaitForEnd();
                if (exception != null)
                    throw exception;
                return result;
            }
        }
    }
}
