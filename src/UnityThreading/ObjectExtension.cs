namespace UnityThreading
{
    /// <summary>
    /// Methods are found by name through Task.Create, so a misspelled or renamed method is not
    /// caught at compile time.
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// Runs the given method asynchronously on the target thread (or main thread if target not specified).
        /// </summary>
        /// <param name="that">The object on which the method should be called.</param>
        /// <param name="methodName">The name of the method which should be called.</param>
        /// <param name="args">The arguments which should be passed to the method call.</param>
        /// <returns>The task which represents the given method call.</returns>
        public static Task RunAsync(this object that, string methodName, params object[] args)
        {
            // The non-generic overloads fix T to object; a null target is passed through to Run.
            return that.RunAsync<object>(methodName, null, args);
        }
        
        /// <summary>
        /// Runs the given method asynchronously on the target thread.
        /// </summary>
        /// <param name="that">The object on which the method should be called.</param>
        /// <param name="methodName">The name of the method which should be called.</param>
        /// <param name="target">The target dispatcher.</param>
        /// <param name="args">The arguments which should be passed to the method call.</param>
        /// <returns>The task which represents the given method call.</returns>
        public static Task RunAsync(this object that, string methodName, TaskDistributor target, params object[] args)
        {
            // A TaskDistributor given right after methodName binds to target, not to args, because
            // this overload is more specific than the params form.
            return that.RunAsync<object>(methodName, target, args);
        }
        
        /// <summary>
        /// Runs the given method asynchronously on the target thread (or main thread if target not specified).
        /// </summary>
        /// <typeparam name="T">The returned result type of the given method.</typeparam>
        /// <param name="that">The object on which the method should be called.</param>
        /// <param name="methodName">The name of the method which should be called.</param>
        /// <param name="args">The arguments which should be passed to the method call.</param>
        /// <returns>The task which represents the given method call.</returns>
        public static Task<T> RunAsync<T>(this object that, string methodName, params object[] args)
        {
            return that.RunAsync<T>(methodName, null, args);
        }
        
        /// <summary>
        /// Runs the given method asynchronously on the target thread.
        /// </summary>
        /// <typeparam name="T">The returned result type of the given method.</typeparam>
        /// <param name="that">The object on which the method should be called.</param>
        /// <param name="methodName">The name of the method which should be called.</param>
        /// <param name="target">The target thread. Only Tasks are allowed to create cross threads method calls.</param>
        /// <param name="args">The arguments which should be passed to the method call.</param>
        /// <returns>The task which represents the given method call.</returns>
        public static Task<T> RunAsync<T>(this object that, string methodName, TaskDistributor target, params object[] args)
        {
            // Finding the method and binding args happen in Task.Create; Run then starts it on
            // target.
            return Task.Create<T>(that, methodName, args)
                       .Run(target);
        }
    }
}
