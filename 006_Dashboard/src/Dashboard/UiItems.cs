/*
 * Decides whether one UI item from the info XML should appear, then either launches the item's
 * startup program or creates its plugin through reflection. The filters run in a fixed order: the
 * Visible attribute, the per-device enable settings read through MiscDLL, and the model-number
 * patterns, which can be limited by delivery region. Failing any filter makes the constructor
 * return early, so UiItem stays null. IsOversea runs an external helper at most once per instance
 * and caches the answer in _Oversea.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;

namespace Dashboard
{
    public class UiItems
    {
        /// <summary>
        /// Null unless every filter passes, the command is not "StartUp" and the reflected type is
        /// found and constructed, so callers must test it before use.
        /// </summary>
        public IPlugin UiItem { get; private set; }

        /// <summary>
        /// Three states: null means the helper has not run yet, and true or false is the cached
        /// result for this instance.
        /// </summary>
        bool? _Oversea { get; set; }

        /// <summary>
        /// Starts the helper from the executing assembly's folder and waits for it to finish. Only
        /// exit code 1 gives false; any other code, or a failure to start, gives true.
        /// </summary>
        bool IsOversea()
        {
            if (_Oversea == null)
            {
                // Set to true before launching, so an exception still leaves a cached true and the
                // helper is not started again.
                _Oversea = true;
                try
                {
                    using (var process = Process.Start(new ProcessStartInfo
                    {
                        FileName = "GetDeliveredCountry.exe",
                        WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        UseShellExecute = true,
                        Verb = "open",
                    }))
                    {
                        // Blocks the constructor until the helper exits, because ExitCode is read
                        // only after that.
                        process.WaitForExit();
                        if(process.ExitCode == 1)
                        {
                            _Oversea = false;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return _Oversea == true ? true : false;
        }

        /// <summary>
        /// UIアイテムプラグインクラスから呼ばれる
        /// </summary>
        /// <param name="ui">情報取得XML UIアイテムデータクラス ポインタ</param>
        /// <param name="context">ダッシュボードデータコンテクストポインタ 参照渡し</param> 
        public UiItems(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext context)
        {
            // quickstart.xmlにおいて no か none などの場合は表示しないようにする
            //（条件1）BaseItemsで非表示とされている

            string visible = ui.Visible;
            // A missing Visible attribute counts as shown.
            if (visible == null)
            {
                visible = "show";
            }
            // Lowercasing makes the test case-insensitive: for example, "Hidden" becomes "hidden"
            // and hides the item.
            visible = visible.ToLower();

            if (visible == "no" ||
                visible == "none" ||
                visible == "hide" ||
                visible == "hidden" ||
                visible == "disable" ||
                visible == "disabled")
            {
                return;
            }

            bool _IsEnable;

            //（条件2）DLLで非表示とされている
            _IsEnable = false;

            // The item is enabled as soon as any listed device returns success, setting type 0,
            // and bit 0 set in both its erase-mode and factory-mode values. Entries whose Type is
            // not exactly 6 characters are skipped.
            foreach (InfoXmlSerializerDeviceIdModel id in ui.Devices)
            {
                if (id.Type.Length == 6)
                {
                    // Skips the first two characters and reads the next four as hex: for example,
                    // "0x0102" gives 0x0102 (258). Non-hex text throws, and nothing here catches
                    // it.
                    UInt16 _DevType = UInt16.Parse(id.Type.Substring(2, 4), System.Globalization.NumberStyles.HexNumber);
                    // The subtype stays 0 unless Id is also 6 characters, and it is parsed the
                    // same way as Type.
                    UInt16 _DevSubtype = (UInt16)0x0000UL;

                    if (id.Id.Length == 6)
                    {
                        _DevSubtype = UInt16.Parse(id.Id.Substring(2, 4), System.Globalization.NumberStyles.HexNumber);
                    }

                    Byte _SettingType = 0;
                    UInt16 _EraseModeSetting = 0;
                    UInt16 _FactoryModeSetting = 0;
                    UInt16 _FuncSetting = 0;
                    UInt16 _HealthSetting = 0;

                    // A result other than MISC_SUCCESS means this device does not enable the item.
                    if(context.MiscDLL.GetDeviceEnableDisable(ref _SettingType, _DevType, _DevSubtype, ref _FactoryModeSetting, ref _EraseModeSetting, ref _FuncSetting, ref _HealthSetting) == Lorvolin.Misc.MiscError.MISC_SUCCESS)
                    {
                        if(_SettingType == 0x00)
                        {
                            if((_EraseModeSetting & 0x0001) != 0 && (_FactoryModeSetting & 0x0001) != 0)
                            {
                                _IsEnable = true;
                                break;
                            }
                        }
                    }
                }
            }

            // An empty Devices list skips the device filter entirely. A non-empty list needs at
            // least one enabling device.
            if (ui.Devices.Count > 0 && _IsEnable == false)
            {
                return;
            }

            // The model number is fetched lazily, once, and only when Models has entries.
            string modelName = null;
            // 機種チェック (duplicate は無効)
            foreach (var model in ui.Models)
            {
                if (modelName == null)
                {
                    // A 20-space buffer is passed by ref to be filled, and its length is given as
                    // the capacity.
                    modelName = new string(' ', 20);
                    context.MiscDLL.GetModelNumber(Lorvolin.Misc.MiscModelNoType.MODEL_NO_ID, ref modelName, (UInt64)modelName.Length);
                }

                try
                {
                    // "oversea" entries are skipped outside the oversea case, and "domestic"
                    // entries are skipped inside it, compared case-insensitively. A null or other
                    // Deliver value applies everywhere.
                    if (model.Deliver != null)
                    {
                        if (String.Compare(model.Deliver, "oversea", true) == 0)
                        {
                            if (IsOversea() == false)
                            {
                                continue;
                            }
                        }
                        else if (String.Compare(model.Deliver, "domestic", true) == 0)
                        {
                            if (IsOversea())
                            {
                                continue;
                            }
                        }
                    }
                    bool matched;
                    // "$(light)" and "$(tough)" are replaced by the patterns in ItemsXml. Any
                    // other Id is used directly as a regex, and a null Id falls back to "^*". Any
                    // exception in this entry is swallowed, and the loop moves on to the next
                    // entry.
                    if (String.Compare(model.Id, "$(light)", true) == 0)
                    {
                        matched = Regex.IsMatch(modelName, context.ItemsXml.Light);
                    }
                    else if (String.Compare(model.Id, "$(tough)", true) == 0)
                    {
                        matched = Regex.IsMatch(modelName, context.ItemsXml.Tough);
                    }
                    else
                    {
                        matched = Regex.IsMatch(modelName, model.Id ?? "^*");
                    }
                    if (matched == false)
                    {
                        continue;
                    }
                    // The first matching entry decides. An Execute value other than "yes" (null
                    // counts as "yes") cancels the item, while "yes" ends the search. If no entry
                    // matches, creation still goes ahead.
                    if ((model.Execute ?? "yes").ToLower() != "yes")
                    {
                        return;
                    }
                    break;
                }
                catch (Exception )
                {
                }
            }

            // In StartUp mode the plugin is never created, so UiItem stays null and only the
            // startup program may be launched.
            if (context.PDAliasCommand == "StartUp")
            {
                try
                {
                    if (ui.StartUp != null)
                    {
                        // If the plugin type resolves, its IsStartupRequired can veto the launch.
                        // If it does not resolve, the launch goes ahead anyway.
                        var type = Type.GetType(ui.Name + ".PluginDLL");
                        if (type != null)
                        {
                            var plugin = Activator.CreateInstance(type) as BaseItems;
                            if (plugin.IsStartupRequired() == false)
                            {
                                return;
                            }
                        }
                        string exe = null;
                        // A relative StartUp path is resolved against the executing assembly's
                        // folder.
                        if (System.IO.Path.IsPathRooted(ui.StartUp))
                        {
                            exe = ui.StartUp;
                        }
                        else
                        {
                            exe = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ui.StartUp);
                        }
                        // A copy counts as running only if it is in the current session and its
                        // main module path matches exe, case-insensitively.
                        var sid = Process.GetCurrentProcess().SessionId;
                        var procs = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exe));
                        bool running;
                        try
                        {
                            running = procs.Any(p =>
                                                p.SessionId == sid &&
                                                String.Compare(p.MainModule.FileName, exe, true) == 0);
                        }
                        finally
                        {
                            // The finally block disposes every Process object returned by
                            // GetProcessesByName, whether or not Any throws.
                            foreach (var p in procs)
                            {
                                p.Dispose();
                            }
                        }
                        if (running == false)
                        {
                            // Launches with StartUpArg and the exe's own folder as working
                            // directory. The Process object is disposed at once, without waiting
                            // for the program.
                            using (Process.Start(new ProcessStartInfo
                            {
                                FileName = exe,
                                Arguments = ui.StartUpArg,
                                WorkingDirectory = System.IO.Path.GetDirectoryName(exe),
                            })) { }
                        }
                    }
                }
                catch (Exception )
                {
                }
                return;
            }

            try
            {
                // 見つからないと落ちちゃうのでTypeのチェックを追加
                // sysmenu_item_info.xml記載内容にミスがあった場合も安全に動作出来るようにしてある

                var type = Type.GetType(ui.Name + ".PluginDLL");
                // The plugin type must have a constructor taking (ui, context). A cast or
                // constructor failure leaves UiItem null through the catch below.
                if (type != null) UiItem = (IPlugin)Activator.CreateInstance(type, ui, context);
            }
            catch (Exception )
            {
                UiItem = null;
            }
        }
    }
}
