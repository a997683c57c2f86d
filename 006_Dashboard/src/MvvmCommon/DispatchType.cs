/*
 * Choice of thread for dispatching: the calling thread or the current one.
 */
namespace MvvmCommon
{
    public enum DispatchType
    {
        CalledThread,
        CurrentThread,
    }
}
