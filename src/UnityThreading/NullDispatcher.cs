/*
 * Runs each added task immediately through DoInternal on the caller's thread, skipping any access
 * check.
 */
namespace UnityThreading
{
    public class NullDispatcher : DispatcherBase
    {
        public static NullDispatcher Null = new NullDispatcher();

        protected override void CheckAccessLimitation()
        {
        }

        internal override void  AddTask(Task task)
        {
            task.DoInternal();
        }
    }
}
