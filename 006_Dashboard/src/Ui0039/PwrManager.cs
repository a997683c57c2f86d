/*
 * Reads and changes ODD power settings kept by an external helper program, through two channels.
 * One is registry values under REG_KEY in the 64-bit local-machine view, read through RegGetData;
 * the other is window messages sent to the helper window, which each call looks up by class and
 * title with FindWindow. GetDefaultODDStatus loads defaults from an XML file and copies them into
 * the current fields, and InitializeODDStatus overwrites those fields from the registry wherever a
 * read succeeds. Commands are posted to the window as WM_COMMAND menu ids. StartRegMon forwards
 * registry change notifications to a caller's handler until CloseRegMon is called.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Dashboard;
using Dashboard.UiItem.Ui0039;
using static System.Net.Mime.MediaTypeNames;


namespace Ui0039
{
    /*
     * OPDOFF_SV.SCRが動作しているWindowの制御をするクラス
     */
    class PwrManager
    {
        private static String ODD_SUPPORT            = @"ODD_SUPPORT";      //ODD_SUPPORTレジストリ文字列なので変更しちゃだめ
        public static String REG_KEY                 = @"Software\Lorvolin\PPcOpdoff";
        public static String REG_DATA_AUTO_OFF_ENABLE= @"ODDAutoOffEnable";
        public static String REG_DATA_AUTO_OFF       = @"ODDAutoOffTimeOut";
        public static String REG_DATA_ODDPWRSTATE    = @"ODDPwrState";
        public static String REG_DATA_ODDDISABLE     = @"ODDDisable";
        public static String REG_DATA_ODDSWDISABLE   = @"ODDSwDisable";
        public static String REG_DATA_ODDSERVICE     = @"ODDService";
        /// <summary>
        /// InitializeODDStatus sets this to true once the helper window is found. It sets it back
        /// to false when the ODDService value is missing or 0.
        /// </summary>
        public Boolean ExistPPlanEx                  = false;
        public Boolean ODDSwDisable                  = false;
        public Boolean ODDDisable                    = false;
        /// <summary>
        /// GetDefaultODDStatus seeds both current auto-off fields from the defaults.
        /// InitializeODDStatus replaces each one only when its registry read succeeds, and
        /// AutoOffEnable only for the values 0 or 1.
        /// </summary>
        public Boolean AutoOffEnable;
        public UInt32 AutoOffTimeout;
        public Boolean PwrStatus                     = false;
        private RegistryMonitor regMon               = null;

        public  Boolean AutoOffEnable_Default        = true;
        /// <summary>
        /// 180000 ms is 180 seconds, or three minutes. GetDefaultODDStatus falls back to this same
        /// number when the XML file or its entry can't be read.
        /// </summary>
        public  UInt32  AutoOffTimeout_Default       = 180000; // unit msec

        // OPDOFF_SV.SCR windowに対する操作コード
        private const String OPDOFFSV_WCLASS         = "Lorvolin Power Plan Extension Class";
        private const String OPDOFFSV_WNDNAME        = "Lorvolin Power Plan Extension Utility";

        // windows message
        private const UInt32 WM_APP                   = 0x8000;
        /// <summary>
        /// WM_APP is the start of the application-defined message range, so this message is 0x801E.
        /// GetPwrStatus reads the result of this message as the power state.
        /// </summary>
        private const UInt32 WM_APP_PPLANEX_GET_ODD_STATUS = (WM_APP + 30);
        private const UInt32 WM_COMMAND               = 0x0111;

        // menu id : for WM_COMMAND message wparam
        private const UInt32 IDM_MANUAL_SETTING2      = 40013;
        /// <summary>
        /// These are menu command ids posted as the WM_COMMAND wParam. SetAutoOffTime maps
        /// selectors 1 to 3 onto these three ids, and 0 onto IDM_AUTOOFF_DISABLE.
        /// </summary>
        private const UInt32 IDM_AUTOOFF_1            = 40006;
        private const UInt32 IDM_AUTOOFF_2            = 40007;
        private const UInt32 IDM_AUTOOFF_3            = 40008;
        private const UInt32 IDM_AUTOOFF_DISABLE      = 40009;
        
        // For Ext API
        [DllImport("user32.dll", SetLastError = true)]
        public static extern Int32 SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SendMessageTimeout(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam, UInt32 fuFlags, UInt32 uTimeout, ref UIntPtr uResult);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern Int32 PostMessage(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

        /*
         * ODD機能のサポート有無を取得する
         */
        public Boolean IsSupportedOpdoff()
        {
            try
            {
                UInt32 value = 0;
                // Only a value of exactly 1 counts as supported. A value of 0 or any other number
                // returns false, and so does a missing key or value, or a value that doesn't parse
                // as UInt32.
                if (RegGetData(REG_KEY, ODD_SUPPORT, ref value))
                {
                    if (value == 0)
                    {
                        return false;
                    }
                    else if (value == 1)
                    {
                        return true;
                    }
                }
            }
            catch (Exception )
            { }

            return false;
        }
        
        /// <summary>
        /// Loads defaults from Ui0039_Default.xml under APP_ROOT. A missing or unreadable file
        /// leaves defObjWwork null, and both defaults then fall back to true and 180000.
        /// </summary>
        public void GetDefaultODDStatus( )
        {
            DefaultValueModel defObjWwork = null;
            try
            {
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DefaultValueModel));
                using (System.IO.FileStream fs = new System.IO.FileStream(System.IO.Path.Combine(CommonConstant.APP_ROOT,"Ui0039_Default.xml"), System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    defObjWwork = (DefaultValueModel)xmlSerializer.Deserialize(fs);
                }
            }
            catch (Exception )
            { }

            try
            {
                if (defObjWwork != null)
                {
                    // First throws when no entry has this name, and the catch turns that into the
                    // default true. A matching entry maps 0 to false and any other value to true,
                    // so a Value of 5 gives true.
                    AutoOffEnable_Default = (Boolean)(defObjWwork.Variables.Variable.Where(a => a.Name == REG_DATA_AUTO_OFF_ENABLE).Select(a => a.Value).First() == 0 ? false : true);
                } 
                else
                {
                     AutoOffEnable_Default = true;
                }
            }
            catch (Exception )
            {
                AutoOffEnable_Default = true;
            }

            try
            {
                if (defObjWwork != null)
                {
                     // The matching entry's Value becomes the timeout unchanged. When no entry
                     // matches, First throws and the catch restores 180000.
                     AutoOffTimeout_Default = (UInt32)defObjWwork.Variables.Variable.Where(a => a.Name == REG_DATA_AUTO_OFF).Select(a => a.Value).First();
                }
                else
                {
                     AutoOffTimeout_Default = 180000;
                }
            }
            catch (Exception )
            {
                AutoOffTimeout_Default = 180000;
            }

             // The current settings start from the defaults, so any field that InitializeODDStatus
             // doesn't overwrite keeps these values.
             AutoOffEnable = AutoOffEnable_Default;
             AutoOffTimeout = AutoOffTimeout_Default;

            return;
        }
        public void InitializeODDStatus()
        {
            // OPDOFF_SV.SCRの存在チェック
            IntPtr hwnd = IntPtr.Zero;
            // When the helper window is absent, nothing is read from the registry and the other
            // status fields keep their previous values.
            hwnd = FindWindow(OPDOFFSV_WCLASS, OPDOFFSV_WNDNAME);
            if (hwnd == IntPtr.Zero)
            {
                // 存在しない
                ExistPPlanEx = false;
                return;
            }

            //必要なレジストリを取得する
            ExistPPlanEx = true;
            // Each value below is applied only when its read succeeds, and only the values 0 and 1
            // change a flag; any other number leaves the flag as it was.
            UInt32 value = 0;

            //ODDDisableレジストリからODD無効変更
            if (RegGetData(REG_KEY, REG_DATA_ODDDISABLE, ref value))
            {
                if (value == 0)
                {
                    ODDDisable = false;
                }
                else if (value == 1)
                {
                    ODDDisable = true;
                    // When ODDDisable is 1, initialization stops here. ExistPPlanEx stays true,
                    // and the switch, power and auto-off fields are left untouched.
                    return;
                }
            }

            //ODDSwDisableレジストリから現在のODDスイッチ状態を取得
            if (RegGetData(REG_KEY, REG_DATA_ODDSWDISABLE, ref value))
            {
                if (value == 0)
                {
                    ODDSwDisable = false; // enable
                }
                else if (value == 1)
                {
                    ODDSwDisable = true; //disable
                }
            }

            // ODDPwrStateレジストリから ODD電源状態を取得
            if (RegGetData(REG_KEY, REG_DATA_ODDPWRSTATE, ref value))
            {
                if (value == 0)
                {
                    PwrStatus = false; //power off
                }
                else if (value == 1)
                {
                    PwrStatus = true; // power on
                }
            }

            // ODDAutoOffEnableレジストリからタイムアウトの有り無しを取得
            if (RegGetData(REG_KEY, REG_DATA_AUTO_OFF_ENABLE, ref value))
            {
                if (value == 0)
                {
                    AutoOffEnable = false; //フィールド変数　タイムアウト無し
                }
                else if (value == 1)
                {
                    AutoOffEnable = true; // フィールド変数　タイムアウト有り
                }
            }

            // ODDAutoOffレジストリからタイムアウトを取得
            if (RegGetData(REG_KEY, REG_DATA_AUTO_OFF, ref value))
            {
                AutoOffTimeout = value; //フィールド変数　タイムアウト時間
            }

            // 機能サポートのチェック
            if (!RegGetData(REG_KEY, REG_DATA_ODDSERVICE, ref value) || value == 0) // ODDServiceレジストリが無いか0の場合はサポートなし
            {
                ExistPPlanEx = false; //フィールド変数
            }
        }

        /*　
         * ODDの電源状態取得する
       *　 Return : 取得成功 true/false
        */
        public Boolean GetPwrStatus( ref UInt32 PwrStatus )
        {
            IntPtr hwnd = IntPtr.Zero;
            hwnd = FindWindow(OPDOFFSV_WCLASS, OPDOFFSV_WNDNAME);
            if (hwnd == IntPtr.Zero)
            {
                return false;
            }
            UIntPtr resultOut = UIntPtr.Zero;
            // Flags 0 makes this a plain timed send that waits at most 3000 ms. A zero return
            // means failure or timeout, and in that case resultOut is ignored.
            if ( SendMessageTimeout(hwnd, WM_APP_PPLANEX_GET_ODD_STATUS, IntPtr.Zero, IntPtr.Zero, 0, 3000, ref resultOut) == IntPtr.Zero)
            {
                return false;
            }
            // The reply is narrowed to 32 bits and handed over raw, without the 0/1 mapping that
            // InitializeODDStatus applies to the registry value.
            PwrStatus = (UInt32)resultOut.ToUInt64();
            return true;
        }

        /*
         *　ODDの電源をON/OFFする
       *　 bPwrState : true = turn_on, false = turn_off
         */
        public Boolean TurnOnOffOpdoff(Boolean bPwrState)
        {
            IntPtr hwnd = IntPtr.Zero;
            hwnd = FindWindow(OPDOFFSV_WCLASS, OPDOFFSV_WNDNAME);
            if (hwnd == IntPtr.Zero)
            {
                return false;
            }

            UInt32 uiState;
            if (bPwrState)
            {
                uiState = 2; // Turn On
            }
            else
            {
                uiState = 1; // Turn Off
            }

            // PostMessage only queues the command and returns without waiting. So true means the
            // message was queued, not that the power state changed.
            if (PostMessage(hwnd, WM_COMMAND, (IntPtr)IDM_MANUAL_SETTING2, (IntPtr)uiState) == 0)
            {
                return false;
            }

            return true;
        }

        /*
       *　ODDの自動オフの設定をする
         */
        public Boolean SetAutoOffTime(UInt32 timeout)
        {
            Int32 PostMsgResult = 0;
            IntPtr hwnd = IntPtr.Zero;
            hwnd = FindWindow(OPDOFFSV_WCLASS, OPDOFFSV_WNDNAME);
            if (hwnd == IntPtr.Zero)
            {
                return false;
            }

            // timeout is a selector, not a duration: 0 disables auto-off, and 1 to 3 each pick a
            // fixed menu command. Any other value, such as 180000, returns false without posting
            // anything.
            switch (timeout)
            {
                case 0: PostMsgResult = PostMessage(hwnd, WM_COMMAND, (IntPtr)IDM_AUTOOFF_DISABLE, (IntPtr)0 ); break;
                case 1: PostMsgResult = PostMessage(hwnd, WM_COMMAND, (IntPtr)IDM_AUTOOFF_1      , (IntPtr)0 ); break;
                case 2: PostMsgResult = PostMessage(hwnd, WM_COMMAND, (IntPtr)IDM_AUTOOFF_2      , (IntPtr)0 ); break;
                case 3: PostMsgResult = PostMessage(hwnd, WM_COMMAND, (IntPtr)IDM_AUTOOFF_3      , (IntPtr)0 ); break;
                default: return  false;
            }
            if ( PostMsgResult == 0)
            {
                return false;
            }
            return true;
        }

        /*
            レジストリを取得する
         */
        private Boolean RegGetData(String regKey, String regData, ref UInt32 value)
        {
            try
            {
                // Opens the key read-only in the 64-bit view of HKLM, whatever the process
                // bitness. A missing key gives null, and the method then returns false.
                using (Microsoft.Win32.RegistryKey targetKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(regKey, false))
                {
                    if (targetKey != null)
                    {
                        // GetValue returns null for an absent value, so ToString throws. That
                        // case, and any non-numeric or negative text, ends in the catch with a
                        // false return and value unchanged. A DWORD above 0x7FFFFFFF comes back as
                        // a negative Int32, which UInt32.Parse rejects.
                        value = UInt32.Parse(targetKey.GetValue(regData).ToString());
                        return true;
                    }
                }
            }
            catch (Exception )
            { }

            return false;
        }

        //レジストリ変化検知
        public delegate void RegChangedEventHandler(object sender);
        /// <summary>
        /// The caller's handler, which StartRegMon stores only when REG_KEY opens.
        /// </summary>
        private event RegChangedEventHandler _RegChangedEvent;

        /// <summary>
        /// When REG_KEY does not exist, or anything throws, no monitor is created and the handler
        /// is not stored, so no notifications arrive.
        /// </summary>
        public void StartRegMon(RegChangedEventHandler aRegChnagedEvent)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(REG_KEY, false))
                {
                    if (key != null)
                    {
                        regMon = new RegistryMonitor(key);
                        _RegChangedEvent = aRegChnagedEvent;
                        regMon.RegChanged += new EventHandler(RegMon_RegChanged);
                        regMon.Start();
                    }
                }
            }
            catch (Exception )
            {
            }

        }

        /// <summary>
        /// Setting regMon to null makes repeated calls do nothing.
        /// </summary>
        public void CloseRegMon()
        {
            if (regMon != null)
            {
                regMon.Dispose();
                regMon = null;
            }
        }

        /// <summary>
        /// Adapts the monitor's EventHandler signature to the one-argument delegate, and passes
        /// this manager as the sender.
        /// </summary>
        private void RegMon_RegChanged(Object sender, EventArgs e)
        {
            // RegChangedEvenntHandlerを実行する
            if (_RegChangedEvent != null)
            {
                _RegChangedEvent(this);
            }
        }

    }
}
