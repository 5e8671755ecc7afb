using System;

namespace UnityThreading
{
  /// <summary>
  /// Overloads without a target use UnityThreadHelper.TaskDistributor; AsTask only wraps the
  /// delegate and hands it to no dispatcher.
  /// </summary>
  public static class ActionExtension
  {
    /// <summary>
    /// Calls the delegate on the target dispatcher asynchronously.
    /// </summary>
    /// <param name="that">The action to call on the target dispatcher.</param>
    /// <returns>Task object which represents the asynchronous operation.</returns>
    public static Task RunAsync(this Action that)
    {
      return that.RunAsync(UnityThreadHelper.TaskDistributor);
    }
    
    /// <summary>
    /// Calls the delegate on the target dispatcher asynchronously.
    /// </summary>
    /// <param name="that">The action to call on the target dispatcher.</param>
    /// <param name="target">The target dispatcher.</param>
    /// <returns>Task object which represents the asynchronous operation.</returns>
    public static Task RunAsync(this Action that, TaskDistributor target)
    {
      // Target is dereferenced directly, so a null target throws here rather than falling back to
      // a default.
      return target.Dispatch(that);
    }
    
    /// <summary>
    /// Returns a task object for a given action.
    /// </summary>
    /// <param name="that">The action which should be wrapped in a Task object.</param>
    /// <returns>Task object for a given action.</returns>
    public static Task AsTask(this Action that)
    {
      return Task.Create(that);
    }
    
    /// <summary>
    /// Calls the delegate on the target dispatcher asynchronously.
    /// </summary>
    /// <typeparam name="T">The return type.</typeparam>
    /// <param name="that">The delegate to call on the target dispatcher.</param>
    /// <returns>Task object which represents the asynchronous operation.</returns>
    public static Task<T> RunAsync<T>(this Func<T> that)
    {
      return that.RunAsync(UnityThreadHelper.TaskDistributor);
    }
    
    /// <summary>
    /// Calls the delegate on the target dispatcher asynchronously.
    /// </summary>
    /// <typeparam name="T">The return type.</typeparam>
    /// <param name="that">The delegate to call on the target dispatcher.</param>
    /// <param name="target">The target dispatcher.</param>
    /// <returns>Task object which represents the asynchronous operation.</returns>
    public static Task<T> RunAsync<T>(this Func<T> that, TaskDistributor target)
    {
      return target.Dispatch(that);
    }
    
    /// <summary>
    /// Returns a task object for a given action.
    /// </summary>
    /// <typeparam name="T">The return type.</typeparam>
    /// <param name="that">The action which should be wrapped in a Task object.</param>
    /// <returns>Task object for a given action.</returns>
    public static Task<T> AsTask<T>(this Func<T> that)
    {
      // The Func form uses the Task<T> constructor, while the Action form goes through
      // Task.Create.
      return new Task<T>(that);
    }
  }
}
