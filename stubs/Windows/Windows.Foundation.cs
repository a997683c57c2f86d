/*
 * Stand-in for the Windows Runtime namespace Windows.Foundation: the asynchronous operation shape the callers
 * poll (Status, GetResults) or await. The stand-in's look-ups finish at once, so an operation is always Completed.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public enum AsyncStatus
    {
        Started = 0,
        Completed = 1,
    }

    public interface IAsyncOperation<TResult>
    {
        AsyncStatus Status { get; }

        TResult GetResults();

        TaskAwaiter<TResult> GetAwaiter();
    }

    internal sealed class CompletedOperation<TResult> : IAsyncOperation<TResult>
    {
        private readonly TResult _results;

        internal CompletedOperation(TResult results)
        {
            _results = results;
        }

        public AsyncStatus Status
        {
            get { return AsyncStatus.Completed; }
        }

        public TResult GetResults()
        {
            return _results;
        }

        public TaskAwaiter<TResult> GetAwaiter()
        {
            return Task.FromResult(_results).GetAwaiter();
        }
    }
}
