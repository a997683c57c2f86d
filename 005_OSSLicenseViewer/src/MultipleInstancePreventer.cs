/*
 * Guards against a second process by holding a named mutex for as long as this object keeps it.
 * Prevent tries once, PreventAsync retries, and Dispose or the finalizer lets the handle go.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace OSSLicenseViewer
{
    public class MultipleInstancePreventer : IDisposable
    {
        private string _mutexName { get; }
        private Mutex? _mutex = null;

        public MultipleInstancePreventer(string mutexName) => _mutexName = mutexName;

        ~MultipleInstancePreventer()
        {
            Dispose();
        }

        public bool Prevent()
        {
            // Already holding the mutex counts as success, so repeated calls don't create new
            // mutexes.
            if (_mutex != null) return true;
            var mtx = new Mutex(true, name: _mutexName, out var owned);
            if (owned)
            {
                _mutex = mtx;   // unlockを保証するためにMultipleInstancePreventerがMutexの参照を保持する。
                return true;
            }
            else
            {
                mtx.Dispose();
                return false;
            }
        }

        public async Task<bool> PreventAsync(uint timeout = 0)
        {
            // Tries every 100 ms while i stays within timeout: timeout 0 gives one try, and 250
            // gives tries at 0, 100 and 200. An exception ends the retries with false.
            for (int i = 0; i <= timeout; i += 100)
            {
                try
                {
                    if (Prevent()) return true;
                }
                catch (Exception)
                {
                    break;
                }
                await Task.Delay(100);
            }
            return false;
        }

        public void Dispose()
        {
            _mutex?.Dispose();
            _mutex = null;
        }
    }
}
