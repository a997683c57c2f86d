/*
 * WCF service object, with one shared instance serving all calls, that turns each contract
 * operation into an event. Each operation method invokes its event and returns the handler's
 * result, or -1 when nothing is subscribed. Exists always answers true, so a caller can check that
 * the service responds.
 */
using Dashboard.Properties;
using System;
using System.ServiceModel;

namespace Dashboard
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class PDAliasServerModel : IPDAliasContract

    {
        public delegate int _OnEvent0();

        public delegate int _OnEvent1(string cmd);

        public delegate int _OnEvent2(string cmd, string uiitem, string[] arg);

        public delegate int _OnEvent3(string destMi, string destSi, string destUi);

        public bool Exists() => true;

        public event _OnEvent0 OnForeground;

        public event _OnEvent0 OnClose;

        public event _OnEvent0 OnForegroundOrClose;

        public event _OnEvent0 OnDefaultAll;

        public event _OnEvent1 OnDefault;

        public event _OnEvent2 OnCommand;

        public event _OnEvent3 OnNavigate;

        /// <summary>
        /// With several handlers subscribed, the value returned is the one from the last handler
        /// invoked.
        /// </summary>
        public int Foreground() => OnForeground?.Invoke() ?? -1;

        public int Close() => OnClose?.Invoke() ?? -1;

        public int ForegroundOrClose() => OnForegroundOrClose?.Invoke() ?? -1;

        public int DefaultAll() => OnDefaultAll?.Invoke() ?? -1;

        public int Default(string item) => OnDefault?.Invoke(item) ?? -1;

        public int Command(string cmd, string uiitem, string[] arg) => OnCommand?.Invoke(cmd, uiitem, arg) ?? -1;

        public int Navigate(string destMi, string destSi, string destUi) => OnNavigate?.Invoke(destMi, destSi, destUi) ?? -1;
    }
}
