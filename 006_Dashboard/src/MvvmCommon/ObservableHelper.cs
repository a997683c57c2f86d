/*
 * Supplies LINQ-style operators over IObservable. Where, Select and Delay are built here by
 * wrapping the source in an AnonymousObservable whose subscribe delegate attaches an
 * AnonymousObserver to the source; the merging, combining, zipping and boolean operators forward
 * to the static Observable class. Nothing runs until the returned observable is subscribed, and
 * each subscription makes its own subscription to the source. Errors and completion from the
 * source pass straight through to the downstream observer, and the disposable the caller receives
 * is the source's, so disposing it detaches the chain.
 */
namespace MvvmCommon;

using System;
using System.Threading.Tasks;

#region ObservableHelper
internal static class ObservableHelper
{
    /// <summary>
    /// Lets callers pass three lambdas instead of writing an observer class; null delegates are
    /// rejected by the AnonymousObserver constructor.
    /// </summary>
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError,
        Action onCompleted)
    {
        return source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted));
    }

    public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
    {
        // Runs once per subscriber, creating that subscriber's own link to the source.
        Func<IObserver<T>, IDisposable> subscribe = observer =>
                                source.Subscribe(value =>
                                {
                                    try
                                    {
                                        // Values for which the predicate returns false are dropped
                                        // silently; with x => x, for example, a false is skipped
                                        // and a true is forwarded.
                                        if (!predicate(value))
                                            return;
                                    }
                                    catch (Exception ex)
                                    {
                                        // A throwing predicate is reported as an error and that
                                        // value is dropped; the source subscription stays active,
                                        // so later values are still tested.
                                        observer.OnError(ex);
                                        return;
                                    }
                                    observer.OnNext(value);
                                }, observer.OnError, observer.OnCompleted);
        return new AnonymousObservable<T>(subscribe);
    }

    public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
    {
        Func<IObserver<TResult>, IDisposable> subscribe = observer =>
                                source.Subscribe(value =>
                                {
                                    // Only a placeholder; it is never forwarded, because a failed
                                    // selector returns before OnNext.
                                    TResult result = default(TResult);
                                    try
                                    {
                                        result = selector(value);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Selector exceptions go to OnError instead of propagating
                                        // back into the source's OnNext call.
                                        observer.OnError(ex);
                                        return;
                                    }
                                    observer.OnNext(result);
                                }, observer.OnError, observer.OnCompleted);
        return new AnonymousObservable<TResult>(subscribe);
    }

    /// <summary>
    /// 指定した時間だけ遅らせて値を通知します。
    /// </summary>
    /// <typeparam name="T"> </typeparam>
    /// <param name="source"> </param>
    /// <param name="delay"> </param>
    /// <returns></returns>
    public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan delay)
    {
        // The lambda is async and passed as an Action<T>, so the source's OnNext returns at the
        // first await and does not wait for the delay.
        Func<IObserver<T>, IDisposable> subscribe = observer =>
                                source.Subscribe(async value =>
                                {
                                    // Each value waits on its own timer: values pushed 10 ms apart
                                    // with a 1 s delay arrive about 1 s later, roughly 10 ms
                                    // apart; after the await the rest runs on the captured
                                    // synchronization context when one exists, such as the WPF
                                    // dispatcher.
                                    await Task.Delay(delay);
                                    // OnError and OnCompleted are passed through without delay, so
                                    // they can reach the observer before values that are still
                                    // waiting.
                                    observer.OnNext(value);
                                }, observer.OnError, observer.OnCompleted);
        return new AnonymousObservable<T>(subscribe);
    }

    public static IObservable<T> Merge<T>(this IObservable<T> source, IObservable<T> source2)
    {
        return Observable.Merge(source, source2);
    }

    public static IObservable<T> Merge<T>(this IObservable<T> source, params IObservable<T>[] sources)
    {
        // The extended source goes first, followed by the params sources in the order given; with
        // no extra sources the array holds only source.
        System.Collections.Generic.List<IObservable<T>> ls = new System.Collections.Generic.List<IObservable<T>>() { source };
        ls.AddRange(sources);
        return Observable.Merge(ls.ToArray());
    }

    public static IObservable<T> CombineLatest<T>(this IObservable<T> source, IObservable<T> source2, Func<T, T, T> func)
    {
        // Same-typed form; the combiner takes one value from each source, in argument order.
        return Observable.CombineLatest(source, source2, func);
    }

    public static IObservable<T> CombineLatest<T>(this IObservable<T> source, IObservable<T> source2, IObservable<T> source3, Func<T, T, T, T> func)
    {
        return Observable.CombineLatest(source, source2, source3, func);
    }

        /// <summary>
        /// 4引数版
        /// </summary>
        /// <typeparam name="T"> </typeparam>
        /// <param name="source"> </param>
        /// <param name="source2"> </param>
        /// <param name="source3"> </param>
        /// <param name="source4"> </param>
        /// <param name="func"> </param>
        /// <returns></returns>
    public static IObservable<T> CombineLatest<T>(this IObservable<T> source, IObservable<T> source2, IObservable<T> source3, IObservable<T> source4, Func<T, T, T, T, T> func)
    {
        return Observable.CombineLatest(source, source2, source3, source4, func);
    }

        /// <summary>
        /// 5引数版
        /// </summary>
        /// <typeparam name="T"> </typeparam>
        /// <param name="source"> </param>
        /// <param name="source2"> </param>
        /// <param name="source3"> </param>
        /// <param name="source4"> </param>
        /// <param name="source5"> </param>
        /// <param name="func"> </param>
        /// <returns></returns>
    public static IObservable<T> CombineLatest<T>(this IObservable<T> source, IObservable<T> source2, IObservable<T> source3, IObservable<T> source4, IObservable<T> source5, Func<T, T, T, T, T, T> func)
    {
        // The five-source form; the combiner's arguments follow the order of the sources.
        return Observable.CombineLatest(source, source2, source3, source4, source5, func);
    }

    /// <summary>
    /// 2引数 別型をサポートしているバージョン
    /// </summary>
    /// <typeparam name="T1"> </typeparam>
    /// <typeparam name="T2"> </typeparam>
    /// <typeparam name="TOut"> </typeparam>
    /// <param name="source"> </param>
    /// <param name="source2"> </param>
    /// <param name="func"> </param>
    /// <returns></returns>
    public static IObservable<TOut> CombineLatestAny<T1, T2, TOut>(this IObservable<T1> source, IObservable<T2> source2, Func<T1, T2, TOut> func)
    {
        // Unlike CombineLatest, the sources may have different element types, and the combiner
        // maps them to a separate output type TOut.
        return Observable.CombineLatestAny(source, source2, func);
    }

    /// <summary>
    /// 3引数 別型をサポートしているバージョン
    /// </summary>
    /// <typeparam name="T1"> </typeparam>
    /// <typeparam name="T2"> </typeparam>
    /// <typeparam name="T3"> </typeparam>
    /// <typeparam name="TOut"> </typeparam>
    /// <param name="source"> </param>
    /// <param name="source2"> </param>
    /// <param name="source3"> </param>
    /// <param name="func"> </param>
    /// <returns></returns>
    public static IObservable<TOut> CombineLatestAny<T1, T2, T3, TOut>(this IObservable<T1> source, IObservable<T2> source2, IObservable<T3> source3, Func<T1, T2, T3, TOut> func)
    {
        return Observable.CombineLatestAny(source, source2, source3, func);
    }

    /// <summary>
    /// 4引数 別型をサポートしているバージョン
    /// </summary>
    /// <typeparam name="T1"> </typeparam>
    /// <typeparam name="T2"> </typeparam>
    /// <typeparam name="T3"> </typeparam>
    /// <typeparam name="T4"> </typeparam>
    /// <typeparam name="TOut"> </typeparam>
    /// <param name="source"> </param>
    /// <param name="source2"> </param>
    /// <param name="source3"> </param>
    /// <param name="source4"> </param>
    /// <param name="func"> </param>
    /// <returns></returns>
    public static IObservable<TOut> CombineLatestAny<T1, T2, T3, T4, TOut>(this IObservable<T1> source, IObservable<T2> source2, IObservable<T3> source3, IObservable<T4> source4, Func<T1, T2, T3, T4, TOut> func)
    {
        return Observable.CombineLatestAny(source, source2, source3, source4, func);
    }

    /// <summary>
    /// 5引数 別型をサポートしているバージョン
    /// </summary>
    /// <typeparam name="T1"> </typeparam>
    /// <typeparam name="T2"> </typeparam>
    /// <typeparam name="T3"> </typeparam>
    /// <typeparam name="T4"> </typeparam>
    /// <typeparam name="T5"> </typeparam>
    /// <typeparam name="TOut"> </typeparam>
    /// <param name="source"> </param>
    /// <param name="source2"> </param>
    /// <param name="source3"> </param>
    /// <param name="source4"> </param>
    /// <param name="source5"> </param>
    /// <param name="func"> </param>
    /// <returns></returns>
    public static IObservable<TOut> CombineLatestAny<T1, T2, T3, T4, T5, TOut>(this IObservable<T1> source, IObservable<T2> source2, IObservable<T3> source3, IObservable<T4> source4, IObservable<T5> source5, Func<T1, T2, T3, T4, T5, TOut> func)
    {
        return Observable.CombineLatestAny(source, source2, source3, source4, source5, func);
    }

    public static IObservable<T> Zip<T>(this IObservable<T> source, IObservable<T> source2, Func<T, T, T> func)
    {
        // Forwards to Observable.Zip; source supplies the combiner's first argument and source2
        // its second.
        return Observable.Zip(source, source2, func);
    }

    public static IObservable<T> Zip<T>(this IObservable<T> source, IObservable<T> source2, IObservable<T> source3, Func<T, T, T, T> func)
    {
        return Observable.Zip(source, source2, source3, func);
    }

    public static IObservable<bool> And(this IObservable<bool> source, IObservable<bool> source2)
    {
        // The result is a boolean stream that can be passed to ToReactiveCommand to drive a
        // command's enabled state.
        return Observable.And(source, source2);
    }

    public static IObservable<bool> Or(this IObservable<bool> source, IObservable<bool> source2)
    {
        // Forwards to Observable.Or; argument order matches the extension call, source then
        // source2.
        return Observable.Or(source, source2);
    }
}
#endregion
