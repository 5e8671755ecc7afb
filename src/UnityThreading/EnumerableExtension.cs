using System;
using System.Collections.Generic;

namespace UnityThreading
{
  /// <summary>
  /// Each element's call is wrapped in its own Task; the returned list keeps the tasks in the order
  /// the source was enumerated.
  /// </summary>
  public static class EnumerableExtension
  {
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <returns>All tasks created by this method.</returns>
    public static IEnumerable<Task> ParallelForEach<T>(this IEnumerable<T> that, Action<T> action)
    {
      return that.ParallelForEach(action, null);
    }
    
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <param name="target">The target dispatchers on which all actions should be invoked. If this is null or the
    /// threading has not been initialized, the actions are not executed in paralle.</param>
    /// <returns>All tasks created by this method.</returns>
    // ReSharper disable AccessToModifiedClosure
    public static IEnumerable<Task> ParallelForEach<T>(this IEnumerable<T> that, Action<T> action, TaskDistributor target)
    {
      // The Action overloads adapt to the Func overloads by returning default(Task.Unit), so both
      // share one loop.
      return ParallelForEach<Task.Unit, T>(that, element=>{
          action(element);
          return default(Task.Unit);
        }, target);
    }
    
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <typeparam name="TResult">The result type of the given delegate.</typeparam>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <returns>All tasks created by this method.</returns>
    public static IEnumerable<Task<TResult>> ParallelForEach<TResult, T>(this IEnumerable<T> that, Func<T, TResult> action)
    {
      return ParallelForEach(that, action, null);
    }
    
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <typeparam name="TResult">The result type of the given delegate.</typeparam>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <param name="target">The target dispatchers on which all actions should be invoked. If this is null or the
    /// threading has not been initialized, the actions are not executed in paralle.</param>
    /// <returns>All tasks created by this method.</returns>
    // ReSharper disable AccessToModifiedClosure
    public static IEnumerable<Task<TResult>> ParallelForEach<TResult, T>(this IEnumerable<T> that, Func<T, TResult> action, TaskDistributor target)
    {
      // The source is walked once and completely before returning, and an empty source gives an
      // empty list with no tasks.
      var tasks = new List<Task<TResult>>();
      
      foreach(var element in that)
      {
        T tmp = element;
        // Reason: As C# in Unity does not handle closures very well, we need to create the value explicitly
        // and create the action outside the closure.
        
        Task<TResult> task = Task.Create(() => action(tmp))
                                 .Run(target);
        // Every task is started as it is created, so nothing orders them against each other.
        tasks.Add(task);
      }
      
      return tasks;
    }
    
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <returns>All tasks created by this method.</returns>
    public static IEnumerable<Task> SequentialForEach<T>(this IEnumerable<T> that, Action<T> action)
    {
      return that.SequentialForEach(action, null);
    }
    
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <param name="target">The target dispatchers on which all actions should be invoked. If this is null or the
    /// threading has not been initialized, the actions are executed directly without worring about synchronization.</param>
    /// <returns>All tasks created by this method.</returns>
    // ReSharper disable AccessToModifiedClosure
    public static IEnumerable<Task> SequentialForEach<T>(this IEnumerable<T> that, Action<T> action, TaskDistributor target)
    {
      return SequentialForEach<Task.Unit, T>(that, element=>{
      action(element);
      return default(Task.Unit);
    }, target);
    }
    
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <typeparam name="TResult">The result type of the given action.</typeparam>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <returns>All tasks created by this method.</returns>
    public static IEnumerable<Task<TResult>> SequentialForEach<TResult, T>(this IEnumerable<T> that, Func<T, TResult> action)
    {
      return SequentialForEach(that, action, null);
    }
    
    /// <summary>
    /// Invokes the action on all elements of the given enumerable on their threads.
    /// </summary>
    /// <typeparam name="TResult">The result type of the given action.</typeparam>
    /// <param name="that">The enumerable with all the elements.</param>
    /// <param name="action">The action to call for every element.</param>
    /// <param name="target">The target dispatchers on which all actions should be invoked. If this is null or the
    /// threading has not been initialized, the actions are executed directly without worring about synchronization.</param>
    /// <returns>All tasks created by this method.</returns>
    // ReSharper disable AccessToModifiedClosure
    public static IEnumerable<Task<TResult>> SequentialForEach<TResult, T>(this IEnumerable<T> that, Func<T, TResult> action, TaskDistributor target)
    {
      var tasks = new List<Task<TResult>>();
      // Holds the previous element's task; it stays null only for the first element.
      Task lastTask = null;
      
      foreach(var element in that)
      {
        T tmp = element;
        // Reason: As C# in Unity does not handle closures very well, we need to create the value explicitly
        // and create the action outside the closure.
        
        Task<TResult> task = Task.Create(() => action(tmp));
        // The first task starts at once, and each later one starts from its predecessor's
        // WhenEnded, so they run one at a time in source order.
        if(lastTask == null)
          task.Run(target);
        else
          lastTask.WhenEnded(() => task.Run(target));
        
        // lastTask is updated only after WhenEnded is hooked; doing it earlier would make the task
        // wait on itself.
        lastTask = task;
        tasks.Add(task);
      }
      
      // When this returns, tasks after the first may not have started yet.
      return tasks;
    }
  }
}
