/*
 * Hands tasks from any thread to background workers through one shared queue that is also the
 * monitor. AddTask enqueues and pulses one waiter under the lock, and each worker loops forever,
 * dequeuing under the lock and running the task outside it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityThreading
{
    /// <summary>
    /// Runs queued tasks on background worker threads, one a processor.
    /// </summary>
    public class TaskDistributor : DispatcherBase
    {
        readonly Queue<Task> queue = new Queue<Task>();

        public TaskDistributor()
        {
            for (int i = 0; i < Environment.ProcessorCount; i++)
            {
                Thread worker = new Thread(Work);
                worker.IsBackground = true;
                worker.Start();
            }
        }

        protected override void CheckAccessLimitation()
        {
        }

        internal override void AddTask(Task task)
        {
            lock (queue)
            {
                queue.Enqueue(task);
                Monitor.Pulse(queue);
            }
        }

        void Work()
        {
            while (true)
            {
                Task task;
                lock (queue)
                {
                    // Rechecked in a loop, since another worker may take the task first.
                    while (queue.Count == 0)
                        Monitor.Wait(queue);
                    task = queue.Dequeue();
                }
                task.DoInternal();
            }
        }
    }
}
