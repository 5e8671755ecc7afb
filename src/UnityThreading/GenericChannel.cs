namespace UnityThreading
{
    /// <summary>
    /// The base of Channel; nothing calls a member of it.
    /// </summary>
    public class Channel<T>
    {
    }
}
