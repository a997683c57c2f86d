/*
 * Default check for a setting: it exposes the current and default values, compares them, and is
 * disposable.
 */
using System;

namespace Dashboard.UiItem.Ui0066.Model
{
    internal interface ICheckDefault : IDisposable // CP+OSS の解析用
    {
        object GetFunction();
        object GetDefault();

        bool IsDefault();
    }
}
