/*
 * Keeps the app to one running instance. The first instance takes the named mutex, shows the main
 * window and starts a background loop that waits on a named event. A later instance fails to take
 * the mutex, sets that event and shuts down, which makes the first instance bring its window
 * forward. On exit, a termination flag ends the loop before the window is closed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace OSSLicenseViewer
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : System.Windows.Application
    {
        private readonly MultipleInstancePreventer _mip = new MultipleInstancePreventer("LorvolinPcSettings_OSSLicenseViewer_MultipleInstancePreventer_MutexName");
        /// <summary>
        /// Starts set and is reset inside the background task; setting it again in Application_Exit
        /// makes WaitAny return 1 and ends the loop.
        /// </summary>
        private readonly ManualResetEventSlim _terminated = new ManualResetEventSlim(initialState: true);
        private Task? _task = null;
        private Window? _mainWnd = null;
        
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // False means another process owns the mutex, so this instance only signals that
            // process and quits.
            if (!_mip.Prevent())
            {
                try
                {
                    using var ewh = EventWaitHandle.OpenExisting("LorvolinPcSettings_OSSLicenseViewer");
                    ewh.Set();
                }
                catch
                {
                    // わざわざ例外を無視しなくても良いが、
                    // OpenExistingでEventWaitHandleが存在しないのをちゃんと見て無視しようとすると
                    // Debugでの例外通知を受けずにはいられないので、おとなしくcatchしておく。
                }
                Shutdown(0);
            }
            else
            {
                _mainWnd = new MainWindow();
                _mainWnd.Show();
                MainWindow = _mainWnd;

                _task = Task.Run(new Action(() =>
                {
                    _terminated.Reset();
                    // With AutoReset, each Set from a second instance releases one wait and the
                    // event clears itself, so each launch activates the window once.
                    using (var ewh = new EventWaitHandle(initialState: false, EventResetMode.AutoReset, "LorvolinPcSettings_OSSLicenseViewer"))
                    {
                        while (true)
                        {
                            // The order of this array fixes the results: index 0 is a launch
                            // signal and index 1 is termination.
                            var idx = WaitHandle.WaitAny(new WaitHandle[] { ewh, _terminated.WaitHandle });
                            if (idx == 0)
                            {
                                // MainWindowのDispatcherで実行する
                                if (_mainWnd == null)
                                {
                                    break;
                                }
                                if (_mainWnd.Dispatcher.CheckAccess())
                                {
                                    _mainWnd.Activate();
                                }
                                else
                                {
                                    // Window members may only be touched on the window's
                                    // dispatcher thread, so the activation is queued there.
                                    var act = new Action(() =>
                                    {
                                        // Setting Topmost briefly lifts the window above other
                                        // applications' windows, and clearing it afterwards keeps
                                        // the window from staying pinned on top.
                                        _mainWnd.Topmost = true;
                                        _mainWnd.Activate();
                                        _mainWnd.Topmost = false;
                                    });
                                    _mainWnd.Dispatcher.BeginInvoke(DispatcherPriority.Normal, act);
                                }
                            }
                            else if (idx == 1)
                            {
                                break;
                            }
                        }
                    }
                }));
                _task.ConfigureAwait(false);
            }
        }
        
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            _terminated.Set();
            // Waits at most one second for the loop to see the flag and dispose the event handle.
            if (_task != null && !_task.IsCompleted)
                _task.Wait(TimeSpan.FromSeconds(1));
            if (_mainWnd != null)
            {
                _mainWnd.Close();
                _mainWnd = null;
            }
            Shutdown();
        }

    }
}
