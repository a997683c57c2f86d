/*
 * Registers the Ui0059 item, unless a file under the 32-bit Program Files folder and an HKLM
 * registry key are both present. In that case the constructor returns before any setup and leaves
 * DLLInfo at its base defaults. Otherwise it works like the Ui0054 plugin: it loads a
 * CommonControl with the shared data context, builds a UserControlUI, and attaches the panel only
 * when the panel reports LoadedSuccess. The override methods forward to that panel.
 */
using Dashboard;
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO;

namespace Ui0059
{

    public class PluginDLL : BaseItems
    {
        private UserControlUI _Control;

        /// <summary>
        /// Relative to the ProgramFilesX86 folder, and combined with it in the constructor.
        /// </summary>
        private static readonly string RegTransferPath = @"Lorvolin\System Interface Manager\dtransu61.exe"; //スタートメニュー判定用レジストリに記載したファイル名
        /// <summary>
        /// Opened under HKLM. Only its presence matters; no value is read.
        /// </summary>
        private static readonly string RegKeyMaster = @"SOFTWARE\Wow6432Node\Lorvolin\Hotkey\PButtonKey"; //同上。レジストリのパス

        /// <summary>
        /// Plugin DLL 용 생성자
        /// </summary>
        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            // A missing key gives null, which the using statement accepts without error.
            using (RegistryKey regHKLM = Registry.LocalMachine.OpenSubKey(RegKeyMaster))
            {
                // The skip needs both conditions. A file without the key, or a key without the
                // file, still registers the item.
                if(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), RegTransferPath)
                    ) && regHKLM != null)
                {
                    // On this path Initialized, ItemName and Panel are never set and _Control
                    // stays null.
                    return;
                }
            }

            this.DLLInfo.DisplayHelpIcon = true;
            this.DLLInfo.HelpLink = Dashboard.Properties.Resources.UI0059_HelpLink;
            var ctrl = new CommonControl(ui);
            // Help settings are applied before loading, as in Ui0054, so they exist even if Load
            // fails.
            this.DLLInfo.Initialized = ctrl.Load(ref GlobalDataContext);

            if (this.DLLInfo.Initialized)
            {
                this.DLLInfo.ItemName = ctrl.ItemName();
                this._Control = new UserControlUI(ctrl);

                // The panel is published only after its own load check succeeds. Otherwise it is
                // kept in _Control but not shown.
                if (this._Control.LoadedSuccess)
                {
                    this.DLLInfo.Panel = this._Control;
                }
            }
        }

        public override void SetSettingChangedEvent(SettingChangedEventHandler e)
        {
            // _Control is null after the early return or a failed load, so the handler is
            // forwarded only to a constructed panel.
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

        public override int PDAliasCommand(string cmd, string[] args, bool offline)
        {
            return _Control.PDAliasCommand(cmd, args, offline);
        }

    }
}
