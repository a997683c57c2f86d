/*
 * Adapts three delegates into an IObserver so callers can subscribe with lambdas; each
 * notification is forwarded unchanged to its delegate.
 */
namespace MvvmCommon;

using System;

#region  AnonymousObserver
internal class AnonymousObserver<T> : IObserver<T>
{
    private readonly Action onCompleted;
    private readonly Action<Exception> onError;
    private readonly Action<T> onNext;

    public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
    {
        // All three delegates are required, so the notification methods never need to check them
        // for null.
        if (onNext == null)
            throw new ArgumentNullException("onNext");
        if (onError == null)
            throw new ArgumentNullException("onError");
        if (onCompleted == null)
            throw new ArgumentNullException("onCompleted");

        this.onNext = onNext;
        this.onError = onError;
        this.onCompleted = onCompleted;
    }

    public void OnCompleted()
    {
        onCompleted();
    }

    public void OnError(Exception error)
    {
        onError(error);
    }

    public void OnNext(T value)
    {
        onNext(value);
    }
}
#endregion
