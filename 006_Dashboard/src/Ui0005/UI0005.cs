/*
 * Plugs the battery charge-mode panel into the dashboard host. PluginDLL fills DLLInfo with the
 * help and restore options, builds a CommonControl that records the shared dashboard context, the
 * localized item name and the control folder, then creates UserControlUI from it. The user control
 * becomes the panel only if it reports a successful load. The remaining overrides forward
 * settings-changed, restore, default-check and import/export requests straight to that user
 * control.
 */
using System;
using System.Windows;
using Dashboard;
using System.IO;

namespace Ui0005
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName;
        private string _DllControlPath;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        /// <summary>
        /// Keeps only the item model; the name, path and context stay unset until Load runs.
        /// </summary>
        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        public Boolean Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0005_ItemName;
            // ToString is not overridden, so it yields the full type name: for
            // Ui0005.CommonControl the split keeps Ui0005, and the path becomes ControlFolderPath
            // combined with Ui0005.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);
            return true;
        }
        public object Items()
        {
            return _Items;
        }
        public string ItemName()
        {
            return _ItemName;
        }
        public string DllControlPath()
        {
            return _DllControlPath;
        }
        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }
        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
    }

    // This class is for dll constructor
    public class PluginDLL : BaseItems
    {
        // User control will be placed.
        private UserControlUI _Control;

        /// <summary>
        /// Leaves _Control null, so SetSettingChangedEvent does nothing on an instance built this
        /// way.
        /// </summary>
        public PluginDLL()
        {
        }

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            DLLInfo.DisplayHelpIcon     = true;
            DLLInfo.HelpLink            = Dashboard.Properties.Resources.UI0005_HelpLink;
            DLLInfo.DisplayRestoreButton= true;

            // load user control
            CommonControl cmmon = new CommonControl(ui);
            // Load always returns true here, so the user control is always built; DLLInfo.Panel
            // stays unset when that control cannot find its helper executable.
            DLLInfo.Initialized = cmmon.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = cmmon.ItemName();
                _Control = new UserControlUI(cmmon);

                if (_Control.LoadedSuccess)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        public override Boolean RestoreDefault()
        {
            return _Control.RestoreDefault();
        }

        public override Boolean IsDefault()
        {
            return _Control.IsDefault();
        }

        public override Boolean ExportSettings(Object targetResource)
        {
            return _Control.ExportSettings(targetResource);
        }

        public override Boolean ImportSettings(Object targetResource)
        {
            return _Control.ImportSettings(targetResource);
        }
    }
}
