/*
 * Provides WPF commands whose enabled state follows an observable stream of booleans. Each command
 * is itself an observer, so every value pushed by its source replaces the cached flag and raises
 * CanExecuteChanged, prompting bound controls to query it again. The helper extensions create a
 * command, subscribe it to a source and return it, optionally attaching the action to run.
 * Completion and errors from the source are ignored, leaving the last flag in place.
 */
namespace MvvmCommon;

using System;
using System.Windows.Input;

#region ReactiveCommand
public sealed class ReactiveCommand : ICommand, IObserver<bool>
{
    private Action _execute;
    public ReactiveCommand()
        : this(null)
    { }
    /// <summary>
    /// Starts true, so a command with no source, or whose source has not yet produced a value, is
    /// enabled.
    /// </summary>
    private bool _canExecute = true;
    public ReactiveCommand(Action execute)
    {
        this.SubscribeMethod(execute);
    }

    public void SubscribeMethod(Action execute)
    {
        _execute = execute;
    }

    bool ICommand.CanExecute(object parameter)
    {
        return CanExecute();
    }

    void ICommand.Execute(object parameter)
    {
        Execute();
    }

    public bool CanExecute()
    {
        return _canExecute;
    }

    public void Execute()
    {
        // A command built without an action can still be executed and does nothing.
        if (_execute != null)
        {
            _execute();
        }
    }
    void RaiseCanExecuteChanged()
    {
        if (CanExecuteChanged != null)
        {
            CanExecuteChanged(this, EventArgs.Empty);
        }
    }

    public event EventHandler CanExecuteChanged;

    public void OnNext(bool value)
    {
        _canExecute = value;
        RaiseCanExecuteChanged();
    }

    public void OnCompleted()
    { }

    public void OnError(Exception error)
    { }
}
#endregion

#region ReactiveCommand<T>
public sealed class ReactiveCommand<T> : ICommand, IObserver<bool>
{
    private Action<T> _execute;

    private readonly bool IS_VALUE_TYPE;

    public ReactiveCommand()
        : this(null)
    { }
    private bool _canExecute = true;
    public ReactiveCommand(Action<T> execute)
    {
        IS_VALUE_TYPE = typeof(T).IsValueType;
        this.SubscribeMethod(execute);
    }

    public void SubscribeMethod(Action<T> execute)
    {
        _execute = execute;
    }

    bool ICommand.CanExecute(object parameter)
    {
        // The binding's parameter is ignored and default(T) passed instead; the enabled state
        // depends only on the last boolean received.
        return CanExecute(default(T));
    }

    void ICommand.Execute(object parameter)
    {
        Execute(Cast(parameter));
    }

    public bool CanExecute(T parameter)
    {
        return _canExecute;
    }

    public void Execute(T parameter)
    {
        if (_execute != null)
        {
            _execute(parameter);
        }
    }

    private T Cast(object parameter)
    {
        // A direct cast: a parameter of another type throws InvalidCastException, and a null
        // parameter throws when T is a value type.
        return (T)parameter;
    }

    private void RaiseCanExecuteChanged()
    {
        if (CanExecuteChanged != null)
        {
            CanExecuteChanged(this, EventArgs.Empty);
        }
    }

    public event EventHandler CanExecuteChanged;

    public void OnNext(bool value)
    {
        _canExecute = value;
        RaiseCanExecuteChanged();
    }

    public void OnCompleted()
    { }

    public void OnError(Exception error)
    { }
}
#endregion

#region ReactiveCommandHelper
internal static class ReactiveCommandHelper
{
    public static ReactiveCommand ToReactiveCommand(this IObservable<bool> source)
    {
        var rc = new ReactiveCommand();
        // The subscription returned by Subscribe is not kept, so the command stays subscribed for
        // as long as the source holds it.
        source.Subscribe(rc);
        return rc;
    }

    public static ReactiveCommand<T> ToReactiveCommand<T>(this IObservable<bool> source)
    {
        var rc = new ReactiveCommand<T>();
        source.Subscribe(rc);
        return rc;
    }

    public static ReactiveCommand ToReactiveCommand(this IObservable<bool> source, Action execute)
    {
        var rc = new ReactiveCommand(execute);
        source.Subscribe(rc);
        return rc;
    }

    public static ReactiveCommand<T> ToReactiveCommand<T>(this IObservable<bool> source, Action<T> execute)
    {
        var rc = new ReactiveCommand<T>(execute);
        source.Subscribe(rc);
        return rc;
    }
}
#endregion
