/*
 * Fixes Channel's type argument to object, adding no members of its own.
 */
namespace UnityThreading
{
    public class Channel : Channel<object>
    {
    }
}
