/*
 * Decides whether a reactive value sits at its default, treating a disabled setting as default,
 * and caches that answer for IsDefault until Dispose ends the subscription.
 */
using MvvmCommon;
using System;

namespace Dashboard.UiItem.Ui0066.Model
{
    /// <summary>
    /// 値がデフォルトに近似を判定する機能
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class CheckDefault<T> : ICheckDefault, IDisposable
    {
        private readonly object _function;

        private readonly T _default;
        private readonly IDisposable _dispose;

        /// <summary>
        /// Reads false until the first combined result arrives.
        /// </summary>
        private  bool _isDefault { get; set; }

        public CheckDefault(object func, ReactiveProperty<T> value, T def, ReactiveProperty<bool> enable)
        {
            _function = func;
            _default = def;
            _dispose = ObservableHelper.Subscribe(ObservableHelper.CombineLatestAny(
                enable,
                value,
                (e, v) => {
                    // A disabled setting always counts as default: enable false with value 7 and
                    // default 0 gives true, while enabled with 7 versus 0 gives false.
                    return !e || (e && v.Equals(_default));
                }),
                (x) => {
                    _isDefault = x;
                },
                (ex) => { },
                () => { });
        }  
        public object GetFunction()
        {
            return _function;
        }

        public object GetDefault()
        {
            return _default;
        }

        public bool IsDefault()
        {
            return _isDefault;
        }

        public void Dispose()
        {
            _dispose.Dispose();
        }


    }
}
