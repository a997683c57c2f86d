/*
 * Plugin entry that shows this item only when an application is registered for a fixed URI scheme.
 * It checks that registration first, then loads CommonControl and builds UserControlUI. It sets
 * the panel only when the control loaded, and the overrides forward to that control.
 */
using Dashboard;
using System;
using System.Threading.Tasks;
using Windows.System;

namespace Ui0067
{
    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            // The WinRT lookup runs on a thread-pool task and is waited on synchronously, so the
            // constructor blocks until the lookup finishes.
            Task<bool> dummy = Task.Run(async () => {
                try
                {
                    var p = await Launcher.FindUriSchemeHandlersAsync("lorvolin-pc-notification");
                    // An empty handler list makes p[0] throw, and the catch below turns that into
                    // false, the same as a null package family name.
                    if (p[0].PackageFamilyName == null)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                
                return true;
            });
            dummy.Wait();
            // When the check fails, the constructor returns before touching DLLInfo or creating
            // the control, so _Control stays null.
            if (dummy.Result == false) { return; }

            DLLInfo.DisplayHelpIcon = false;
            var commonControl = new CommonControl(ui);
            DLLInfo.Initialized = commonControl.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = commonControl.ItemName();
                _Control = new UserControlUI(commonControl);
                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            _Control?.SetSettingChangedEvent(e);
        }

        public override bool RestoreDefault()
        {
            return _Control.RestoreDefault();
        }

        public override bool IsDefault()
        {
            return _Control.IsDefault();
        }

        public override bool ExportSettings(object targetResource)
        {
            return _Control.ExportSettings(targetResource);
        }

        public override bool ImportSettings(object targetResource)
        {
            return _Control.ImportSettings(targetResource);
        }
    }
}
