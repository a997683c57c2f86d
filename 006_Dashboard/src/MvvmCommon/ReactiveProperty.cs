/*
 * A bindable value that is also an observable stream of itself. Setting Value to a different value
 * raises PropertyChanged("Value") and pushes the value to every subscriber; a new subscriber gets
 * the current value at once. With DispatchType.CalledThread the notifications run on the thread
 * that sets Value; with CurrentThread (the default) they run at once on the thread that created
 * the property and are posted to its synchronization context, such as the WPF dispatcher, when
 * Value is set from another thread.
 */
namespace MvvmCommon;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

#region ReactiveProperty<T>
public class ReactiveProperty<T> : IObservable<T>, INotifyPropertyChanged
{
    private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();
    private readonly SynchronizationContext _context;
    private readonly int _threadId = Thread.CurrentThread.ManagedThreadId;
    private T _value;

    public event PropertyChangedEventHandler PropertyChanged;

    public ReactiveProperty(DispatchType mode = DispatchType.CurrentThread)
        : this(default(T), mode)
    { }

    public ReactiveProperty(T initialValue, DispatchType mode = DispatchType.CurrentThread)
    {
        _value = initialValue;
        _context = mode == DispatchType.CurrentThread ? SynchronizationContext.Current : null;
    }

    public T Value
    {
        get { return _value; }
        set
        {
            if (EqualityComparer<T>.Default.Equals(_value, value))
                return;
            _value = value;
            if (_context == null || Thread.CurrentThread.ManagedThreadId == _threadId)
                Notify(value);
            else
                _context.Post(_ => Notify(value), null);
        }
    }

    private void Notify(T value)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        IObserver<T>[] observers;
        lock (_observers)
            observers = _observers.ToArray();
        foreach (var observer in observers)
            observer.OnNext(value);
    }

    public IDisposable Subscribe(IObserver<T> observer)
    {
        lock (_observers)
            _observers.Add(observer);
        observer.OnNext(_value);
        return new AnonymousDisposable(() =>
        {
            lock (_observers)
                _observers.Remove(observer);
        });
    }
}
#endregion

#region ReactivePropertyHelper
internal static class ReactivePropertyHelper
{
    /// <summary>
    /// Subscribes at once and keeps the latest value of the source; errors and completion leave
    /// the last value in place.
    /// </summary>
    public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
    {
        var property = new ReactiveProperty<T>();
        source.Subscribe(value => property.Value = value, ex => { }, () => { });
        return property;
    }
}
#endregion
