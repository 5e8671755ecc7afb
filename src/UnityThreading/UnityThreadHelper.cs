using System;

namespace UnityThreading
{
    public static class UnityThreadHelper
    {
        static readonly Lazy<TaskDistributor> taskDistributor = new Lazy<TaskDistributor>(() => new TaskDistributor());

        /// <summary>
        /// The default distributor, made on first use.
        /// </summary>
        public static TaskDistributor TaskDistributor
        {
            get { return taskDistributor.Value; }
        }
    }
}
