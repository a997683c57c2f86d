/*
 * Builds a dashboard item whose panel exists only when no registered handler for a fixed URI
 * scheme is found. The constructor runs that check first, then loads a CommonControl against the
 * shared data context and wraps it in a UserControlUI. Settings, restore, import, export and
 * alias-command calls are forwarded to that UserControlUI. IsStartupRequired reuses the same
 * scheme check.
 */
using System;
using System.Threading.Tasks;
using Dashboard;
using System.ServiceModel;
using System.Reflection;
using System.Windows;
using Windows.ApplicationModel;
using Windows.System;

namespace Ui0038
{
    public class PluginDLL : Dashboard.BaseItems
    {
        private UserControlUI _Control;

        public PluginDLL()
        {
        }

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            // Returning here leaves DLLInfo untouched and _Control null, so the item gets no name
            // or panel.
            if (IsExistHigherPriorityExclusiveApp() == true)
            {
                return;
            }

            DLLInfo.DisplayHelpIcon = true;
            DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0038_HelpLink;

            //Create Module Instance 
            CommonControl accessories = new CommonControl(ui);

            // Initial data to non UI Class
            // 傳遞XML資訊給CommonCOntrol.cs
            //產生人機UI
            DLLInfo.Initialized = accessories.Load(ref GlobalDataContext);
            // Name and panel are set only when Load reports success; on false, _Control also stays
            // null.
            if (DLLInfo.Initialized == true)
            {
                DLLInfo.ItemName = accessories.ItemName();
                _Control = new UserControlUI(accessories);

                // _Control is kept even when LoadedSuccess is false, so forwarded calls still
                // reach it, but DLLInfo.Panel stays unset.
                if (_Control.LoadedSuccess == true)
                {
                    DLLInfo.Panel = _Control;
                }
            }
        }
        /// <summary>
        /// Sets the setting change event.
        /// </summary>
        /// <param name="e">設置改變事件</param>
        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // _Control is null after an early return or a failed Load, so the handler is dropped
            // silently then.
            if (_Control != null)
            {
                _Control.SetSettingChangedEvent(e);
            }
        }

        /// <summary>
        /// 恢復所有Setting為出廠預設值,不需要Reload
        /// </summary>
        /// <returns></returns>
        public override bool RestoreDefault()
        {
            return _Control.RestoreDefault();
        }

        /// <summary>
        /// 判斷目前所有設定值是否為預設值
        /// true 是預設值 false 不是預設值
        /// </summary>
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

        public override int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            return _Control.PDAliasCommand(cmd, args, offline);
        }

        #region Private method
        /// <summary>
        /// 判斷是否需要啟動此回路
        /// </summary>
        /// <returns></returns>
        public override bool IsStartupRequired()
        {
            // The result is the inverse of the check: a found handler means this item does not
            // start.
            return (IsExistHigherPriorityExclusiveApp() == false);
        }

        /// <summary>
        /// 判斷是否有更高優先權的獨佔類程式
        /// </summary>
        /// <returns></returns>
        private bool IsExistHigherPriorityExclusiveApp()
        {
            // The async lookup runs on a thread-pool task so that the blocking Wait below can
            // return a plain bool.
            Task<bool> IsExistNotificationHostTask = Task.Run(async () =>
            {
                try
                {
                    // Comfortalk host 登録スキーム判定
                    Uri uri = new Uri("lorvolin-pc-notification:");
                    // If no handler is registered, indexing [0] throws, and the catch turns that
                    // into false.
                    AppInfo appInfo = (await Launcher.FindUriSchemeHandlersAsync(uri.Scheme))[0];
                    // Only a handler with a non-null PackageFamilyName counts as present.
                    if (appInfo.PackageFamilyName != null)
                    {
                        // Comfortalk hostの登録スキームが見つかった場合は、同優先度以降の回路を起動しない
                        return true;
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            });

            // Wait blocks the caller until the lookup ends; the lambda catches every exception, so
            // Result holds true or false.
            IsExistNotificationHostTask.Wait();

            // Return result
            bool result = IsExistNotificationHostTask.Result;
            return result;
        }

        #endregion
    }
}
