/*
 * Plugin entry for one dashboard item. The constructor fills DLLInfo, builds a CommonControl and
 * loads it with the shared context. When both that load and the user control succeed, it exposes
 * the control as the item's panel. Later calls for settings, defaults and import/export are
 * forwarded to that control.
 */
using System.Diagnostics.CodeAnalysis;
using Dashboard;


namespace Ui0039
{
    public class PluginDLL : BaseItems
    {
        #region Fields
        private UserControlUI _Control;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves DLLInfo and _Control untouched. SetSettingChangedEvent is the only method here
        /// that checks _Control for null.
        /// </summary>
        public PluginDLL()
        {
        }
        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0039_HelpLink;
            DLLInfo.DisplayRestoreButton = true;

            CommonControl CommnCtrl = new CommonControl(ui);
            DLLInfo.Initialized = CommnCtrl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = CommnCtrl.ItemName();
                _Control = new UserControlUI(CommnCtrl);

                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
                else
                {
                    // When the control fails to load, Initialized is cleared, so Panel stays unset
                    // and the item reports as not initialized.
                    DLLInfo.Initialized = false;
                }
            }
            return;

        }
        #endregion

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            if (_Control != null)
            { 
                _Control.SetSettingChangedEvent(e);
            }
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
        #region Methods

        #endregion
    }
}
