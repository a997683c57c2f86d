/*
 * Runs an action when disposed, once; used for the subscriptions ReactiveProperty and Observable
 * hand out.
 */
namespace MvvmCommon;

using System;
using System.Threading;

#region AnonymousDisposable
internal sealed class AnonymousDisposable : IDisposable
{
    private Action dispose;

    public AnonymousDisposable(Action dispose)
    {
        this.dispose = dispose;
    }

    public void Dispose()
    {
        Interlocked.Exchange(ref dispose, null)?.Invoke();
    }
}
#endregion
