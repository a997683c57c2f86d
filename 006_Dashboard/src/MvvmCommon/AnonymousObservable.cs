/*
 * Wraps a subscribe delegate as an IObservable; every Subscribe call runs the delegate afresh and
 * hands its disposable back to the caller.
 */
namespace MvvmCommon;

using System;

#region AnonymousObservable
internal class AnonymousObservable<T> : IObservable<T>
{
    private readonly Func<IObserver<T>, IDisposable> subscribe;

    public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
    {
        if (subscribe == null)
            throw new ArgumentNullException("subscribe");
        this.subscribe = subscribe;
    }

    public IDisposable Subscribe(IObserver<T> observer)
    {
        return subscribe(observer);
    }
}
#endregion
