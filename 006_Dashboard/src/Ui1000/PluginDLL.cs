/*
 * Creates the plugin entry for item Ui1000: it sets the display flags and help link, loads the
 * common control, then builds UserControlUI from it. The control is exposed as the panel only when
 * it reports a successful load. The overrides forward restore, default check, import and export
 * straight to that control.
 */
using System.Windows;
using System.Windows.Controls;

using Dashboard;

namespace Ui1000
{
    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control;

        public PluginDLL()
        {
        }

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)             
        {
            #region X.2.2.9.2. Detailed Design
            #region X.2.2.9.2.1. DLLInfo (Public Member)

            DLLInfo.DisplayHelpIcon         = true;
            DLLInfo.HelpLink                = Dashboard.Properties.Resources.UI1000_HelpLink;
            DLLInfo.DisplayRestoreButton    = true;
            #endregion

            #region X.2.2.9.2.2. Initialize
            CommonControl aCommonCtrl = new CommonControl(ui);
            DLLInfo.Initialized = aCommonCtrl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = aCommonCtrl.ItemName();

                this._Control = new UserControlUI(aCommonCtrl);
                // A control that did not load marks the whole item uninitialized, and Panel is
                // left unset.
                if (!this._Control.LoadedSuccess)
                {
                    DLLInfo.Initialized = false;
                }
                else
                {
                    DLLInfo.Panel = this._Control;
                }
            }
            #endregion
            #endregion
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // The handler goes to the control, which raises it after writing a changed combo box
            // selection to the registry.
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        public override bool RestoreDefault()
        {
            // The control selects the registry default, or 0 when none is stored, in its combo box
            // and reports whether a matching entry exists.
            return this._Control.RestoreDefault();
        }

        public override bool IsDefault()
        {
            return this._Control.IsDefault();
        }

        public override bool ExportSettings(object targetResource)
        {
            return this._Control.ExportSettings(targetResource);
        }

        public override bool ImportSettings(object targetResource)
        {
            return this._Control.ImportSettings(targetResource);
        }

    }
}
