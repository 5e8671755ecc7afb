using System.Collections;

namespace UnityThreading
{
  public static class EnumeratorExtension
  {
    /// <summary>
    /// Runs the given coroutine or IEnumerator asynchronously.
    /// </summary>
    /// <param name="that">The coroutine to run.</param>
    /// <returns>The task which represents the running coroutine.</returns>
    public static Task RunAsync(this IEnumerator that)
    {
      return that.RunAsync(UnityThreadHelper.TaskDistributor);
    }
    
    /// <summary>
    /// Runs the given coroutine or IEnumerator asynchronously.
    /// </summary>
    /// <param name="that">The coroutine to run.</param>
    /// <param name="target">The target dispatcher. Only UnityTaskDispatchers are allowed to run coroutines.</param>
    /// <returns>The task which represents the running coroutine.</returns>
    public static Task RunAsync(this IEnumerator that, TaskDistributor target)
    {
      // The task wraps this same IEnumerator, so the caller must not iterate it as well, or both
      // would advance it.
      return target.Dispatch(Task.Create(that));
    }
  }
}
