/*
 * The combining operators ObservableHelper forwards to. Each subscription subscribes to every
 * source in turn and keeps its own state; errors pass straight through, completion comes once all
 * sources have completed, and disposing the subscription detaches it from every source.
 * Merge forwards each value as it comes. CombineLatest and CombineLatestAny emit the combiner's
 * result over the latest value of each source, once every source has produced one and on every
 * value after that. Zip pairs the n-th values of the sources. And and Or are CombineLatest over
 * two boolean streams. A throwing combiner is reported through OnError.
 */
namespace MvvmCommon;

using System;
using System.Collections.Generic;
using System.Linq;

#region Observable
internal static class Observable
{
    /// <summary>
    /// One source with its values boxed, so sources of different types can be joined.
    /// </summary>
    private delegate IDisposable Source(Action<object> onNext, Action<Exception> onError, Action onCompleted);

    private static Source Box<T>(IObservable<T> source)
    {
        return (onNext, onError, onCompleted) => source.Subscribe(value => onNext(value), onError, onCompleted);
    }

    private static IObservable<TOut> Join<TOut>(Source[] sources, Func<IObserver<TOut>, Action<int, object>> start)
    {
        return new AnonymousObservable<TOut>(observer =>
        {
            var gate = new object();
            var onNext = start(observer);
            int running = sources.Length;
            var subscriptions = new List<IDisposable>();
            for (int i = 0; i < sources.Length; i++)
            {
                int index = i;
                subscriptions.Add(sources[i](
                    value => { lock (gate) onNext(index, value); },
                    ex => { lock (gate) observer.OnError(ex); },
                    () => { lock (gate) if (--running == 0) observer.OnCompleted(); }));
            }
            return new AnonymousDisposable(() => subscriptions.ForEach(s => s.Dispose()));
        });
    }

    /// <summary>
    /// Keeps a queue of values per source. Latest mode keeps only the last value of each source
    /// and emits on every value once all have one; zip mode takes one value from each queue per
    /// result.
    /// </summary>
    private static IObservable<TOut> Combine<TOut>(bool zip, Func<object[], TOut> func, params Source[] sources)
    {
        return Join<TOut>(sources, observer =>
        {
            var queues = sources.Select(_ => new Queue<object>()).ToArray();
            return (index, value) =>
            {
                if (!zip)
                    queues[index].Clear();
                queues[index].Enqueue(value);
                if (!queues.All(q => q.Count > 0))
                    return;
                var values = queues.Select(q => zip ? q.Dequeue() : q.Peek()).ToArray();
                TOut result;
                try
                {
                    result = func(values);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                observer.OnNext(result);
            };
        });
    }

    public static IObservable<T> Merge<T>(params IObservable<T>[] sources)
    {
        return Join<T>(sources.Select(Box).ToArray(), observer => (index, value) => observer.OnNext((T)value));
    }

    public static IObservable<T> CombineLatest<T>(IObservable<T> s1, IObservable<T> s2, Func<T, T, T> func)
    {
        return CombineLatestAny(s1, s2, func);
    }

    public static IObservable<T> CombineLatest<T>(IObservable<T> s1, IObservable<T> s2, IObservable<T> s3, Func<T, T, T, T> func)
    {
        return CombineLatestAny(s1, s2, s3, func);
    }

    public static IObservable<T> CombineLatest<T>(IObservable<T> s1, IObservable<T> s2, IObservable<T> s3, IObservable<T> s4, Func<T, T, T, T, T> func)
    {
        return CombineLatestAny(s1, s2, s3, s4, func);
    }

    public static IObservable<T> CombineLatest<T>(IObservable<T> s1, IObservable<T> s2, IObservable<T> s3, IObservable<T> s4, IObservable<T> s5, Func<T, T, T, T, T, T> func)
    {
        return CombineLatestAny(s1, s2, s3, s4, s5, func);
    }

    public static IObservable<TOut> CombineLatestAny<T1, T2, TOut>(IObservable<T1> s1, IObservable<T2> s2, Func<T1, T2, TOut> func)
    {
        return Combine(false, v => func((T1)v[0], (T2)v[1]), Box(s1), Box(s2));
    }

    public static IObservable<TOut> CombineLatestAny<T1, T2, T3, TOut>(IObservable<T1> s1, IObservable<T2> s2, IObservable<T3> s3, Func<T1, T2, T3, TOut> func)
    {
        return Combine(false, v => func((T1)v[0], (T2)v[1], (T3)v[2]), Box(s1), Box(s2), Box(s3));
    }

    public static IObservable<TOut> CombineLatestAny<T1, T2, T3, T4, TOut>(IObservable<T1> s1, IObservable<T2> s2, IObservable<T3> s3, IObservable<T4> s4, Func<T1, T2, T3, T4, TOut> func)
    {
        return Combine(false, v => func((T1)v[0], (T2)v[1], (T3)v[2], (T4)v[3]), Box(s1), Box(s2), Box(s3), Box(s4));
    }

    public static IObservable<TOut> CombineLatestAny<T1, T2, T3, T4, T5, TOut>(IObservable<T1> s1, IObservable<T2> s2, IObservable<T3> s3, IObservable<T4> s4, IObservable<T5> s5, Func<T1, T2, T3, T4, T5, TOut> func)
    {
        return Combine(false, v => func((T1)v[0], (T2)v[1], (T3)v[2], (T4)v[3], (T5)v[4]), Box(s1), Box(s2), Box(s3), Box(s4), Box(s5));
    }

    public static IObservable<T> Zip<T>(IObservable<T> s1, IObservable<T> s2, Func<T, T, T> func)
    {
        return Combine(true, v => func((T)v[0], (T)v[1]), Box(s1), Box(s2));
    }

    public static IObservable<T> Zip<T>(IObservable<T> s1, IObservable<T> s2, IObservable<T> s3, Func<T, T, T, T> func)
    {
        return Combine(true, v => func((T)v[0], (T)v[1], (T)v[2]), Box(s1), Box(s2), Box(s3));
    }

    public static IObservable<bool> And(IObservable<bool> s1, IObservable<bool> s2)
    {
        return CombineLatestAny(s1, s2, (a, b) => a && b);
    }

    public static IObservable<bool> Or(IObservable<bool> s1, IObservable<bool> s2)
    {
        return CombineLatestAny(s1, s2, (a, b) => a || b);
    }
}
#endregion
