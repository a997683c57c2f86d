/*
 * Hosts a WPF panel with enable/disable radio buttons for a front and a rear camera, and changes
 * the devices by launching two helper executables. The constructor first resolves the helper
 * paths. It then works out each camera's device ID from stored XML values, from firmware queries
 * through the host's MiscDLL and from a video-capture device enumeration, and saves what it found
 * back to XML. Status is read from DevCtrl's exit code, and changes run DevCtrlSet with the runas
 * verb. Update_TARGET_APP_Status redraws the radios on Loaded and on a one-shot timer tick, with
 * m_fUpdateIndicateNow set so that the Checked handlers ignore those programmatic changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using Windows.Storage;
using Windows.Devices.Enumeration;
using AppTeamCommon.Models;
using System.Text.RegularExpressions;

namespace Ui0032
{
    public partial class UserControlUI : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// ロードの成否状態
        /// </summary>
        private bool _bloaded = false;
        /// <summary>
        /// ロード成功したか
        /// </summary>
        public bool LoadedSuccess { get { return _bloaded; } }

        // Stock Icon
        public class NativeMethod
        {
            // Define P/Invoke signatures
            public const uint SHGSI_ICON = 0x100;
            /// <summary>
            /// OR-ed together in MakeShiledIcon so that SHGetStockIconInfo fills hIcon with a
            /// small-size icon handle. SIID_SHIELD selects the shield stock icon that the panel
            /// shows beside both camera rows.
            /// </summary>
            public const uint SHGSI_SMALLICON = 0x1;
            public const uint SIID_SHIELD = 77;
            /// <summary>
            /// Fills the passed structure in place. The caller must set cbSize first, and any hIcon
            /// returned belongs to the caller and has to be released with DestroyIcon.
            /// </summary>
            [DllImport("shell32.dll", SetLastError = false, CharSet = CharSet.Unicode)]
            public static extern void SHGetStockIconInfo(uint siid, uint uFlags, ref SHSTOCKICONINFO sii);

            // Define P/Invoke structures
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct SHSTOCKICONINFO
            {
                /// <summary>
                /// Must hold the marshalled size of the whole structure before the call;
                /// MakeShiledIcon sets it with Marshal.SizeOf.
                /// </summary>
                public Int32 cbSize;
                public IntPtr hIcon;
                public Int32 iSysImageIndex;
                public Int32 iIcon;

                /// <summary>
                /// Marshalled as an inline buffer of 260 UTF-16 characters, which gives the
                /// structure the fixed size that cbSize reports.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string szPath;
            };
        }

        /// <summary>
        /// Releases the icon handle obtained from SHGetStockIconInfo; MakeShiledIcon calls it in a
        /// finally block after the bitmap has been copied out.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// The values line up with the slots of m_CameraDeviceKinds, where GetCameraDeviceInfo
        /// keeps the front-panel device at index 0 and the back-panel device at index 1.
        /// </summary>
        public enum CameraType { Front=0, Rear};


        /// <summary>
        /// Host interface, assigned only when the constructor gets a non-null argument. It supplies
        /// the data context, the RestoreDefaultMode flag and the MiscDLL used for firmware queries.
        /// </summary>
        private Dashboard.ICommonControl _CommonCtrl;
        /// <summary>
        /// Set at the end of the first UserControl_Loaded, so a repeated Loaded event neither
        /// creates a second timer nor repeats the initial status read.
        /// </summary>
        private bool _bProcInitialized;

        /// <summary>
        /// Single handler stored by SetSettingChangedEvent. Every checkbox and radio handler raises
        /// it before doing anything else, including during programmatic IsChecked changes.
        /// </summary>
        private event Dashboard.SettingChangedEventHandler _SettingChangedEvent;

        /// <summary>
        /// Relative defaults; Get_TARGET_APP_FullPath prefixes them with the assembly folder or
        /// replaces them with paths read from XML.
        /// </summary>
        private const string TARGET_EXE_FILE_INFO = "\\Control\\DevCtrl.exe";
        private const string TARGET_SET_EXE_FILE_INFO = "\\Control\\DevCtrlSet.exe";
        private const string TARGET_SET_EXE_FILE_NAME = "\\DevCtrlSet.exe";
        /// <summary>
        /// Stays at this relative value unless Get_TARGET_APP_FullPath finds an existing file.
        /// Execute_And_Wait_TARGET_APP checks File.Exists before each launch, so an unresolved path
        /// just yields DEVICE_NOT_EXIST.
        /// </summary>
        private string m_strDevCtrl_FullPath = "\\Control\\DevCtrl.exe";
        /// <summary>
        /// Holds either the original DevCtrlSet path (elevated process on a new enough OS) or a
        /// copy in the app's local data folder. It stays relative when neither was set up.
        /// </summary>
        private string m_strDevCtrlSet_FullPath = "\\Control\\DevCtrlSet.exe";
        /// <summary>
        /// True only after DevCtrlSet was copied into the local data folder; OnDieSoon uses it to
        /// decide whether to delete that copy.
        /// </summary>
        private bool m_bDevCtrlSetFile_TmpFolder_Copyed;

        /// <summary>
        /// Null until the first UserControl_Loaded. Each tick stops it, and
        /// StackPanel_IsVisibleChanged restarts it when the panel is shown, so one status refresh
        /// runs about two seconds after each showing.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer;

        /// <summary>
        /// Result of the last video-capture enumeration; filled only when GetCameraDeviceInfo does
        /// not take its early return.
        /// </summary>
        private DeviceInformationCollection m_CameraDevices;
        /// <summary>
        /// Index 0 holds the front-panel device and index 1 the back-panel device. A later device
        /// on the same panel replaces an earlier one until the enumeration loop stops.
        /// </summary>
        public DeviceInformation[] m_CameraDeviceKinds;

        /// <summary>
        /// Section name passed, together with each key below, to the NativeMethods XML load and
        /// save calls.
        /// </summary>
        private const string XML_CAMERA_DEVICE_ID = "CameraDeviceInfo";
        private const string XML_KEY_CAMERA_DEVICE_ID_FRONT = "FrontCameraDevID";
        private const string XML_KEY_CAMERA_DEVICE_ID_REAR = "RearCameraDevID";
        /// <summary>
        /// Formatted with a zero-based index, so index 2 gives RearCameraDevID_02. The literal 0
        /// before the placeholder yields two digits for indexes 0 to 9, which covers the item
        /// counts of 5.
        /// </summary>
        private const string XML_KEY_CAMREA_DEVICE_ID_REAR_BASE = "RearCameraDevID_0{0}";
        private const int MAX_REAR_CAMERA_ITEMS = 5;
        private const string XML_KEY_WRITE_CHECKED_MIPI_ID = "WriteOut_CheckedMIPI";
        private const string XML_KEY_CAMERA_DEVICE_CHECKED_MIPI_ID_FRONT = "FrontCameraDevID_CheckedMIPI";
        private const string XML_KEY_CAMERA_DEVICE_CHECKED_MIPI_ID_REAR = "RearCameraDevID_CheckedMIPI";
        private const string XML_KEY_CAMERA_DEVICE_IS_MIPI_FRONT = "FrontCameraIsMipi";
        private const string XML_KEY_CAMERA_DEVICE_IS_MIPI_REAR = "RearCameraIsMipi";
        /// <summary>
        /// Stored in place of a device ID to record that no usable camera was found. An ID read
        /// back from the current-user store is ignored when it equals this value, is empty or is
        /// missing.
        /// </summary>
        private const string XML_DATA_CAMERA_DEVICE_NON = "NonCameraDev";
        /// <summary>
        /// Parsed by Get_DefaultInfoFromXML: -1 keeps the built-in defaults, 0 makes Disable the
        /// default and any other number makes Enable the default.
        /// </summary>
        private const string XML_KEY_DEFAULT_CAMREA_STATUS_FRONT = "FrontCameraStatus";
        private const string XML_KEY_DEFAULT_CAMREA_STATUS_REAR = "RearCameraStatus";
        /// <summary>
        /// Milliseconds the radio handlers sleep between running DevCtrlSet and reading the status
        /// back.
        /// </summary>
        private const string XML_KEY_CHECK_STATUS_WAIT_FRONT = "FrontCameraCheckStatusWait";
        private const string XML_KEY_CHECK_STATUS_WAIT_REAR = "RearCameraCheckStatusWait";
        private const int MAX_MIPI_CAMERA_ITEMS = 5;
        private const string XML_KEY_MIPI_CAMREA_NAME_ID_FRONT_BASE = "FrontCamera_MIPI_NAME_ID_0{0}";
        private const string XML_KEY_MIPI_CAMREA_NAME_ID_REAR_BASE = "RearCamera_MIPI_NAME_ID_0{0}";
        private const string XML_KEY_MIPI_CAMREA_DEVICE_ID_FRONT_BASE = "FrontCamera_MIPI_DEVICE_ID_0{0}";
        private const string XML_KEY_MIPI_CAMREA_DEVICE_ID_REAR_BASE = "RearCamera_MIPI_DEVICE_ID_0{0}";
        private const int MAX_IR_CAMERA_ITEMS = 5;
        /// <summary>
        /// Up to five ID/version pairs, indexes 0 to 4, read by GetFrontIRCameraDeviceInfo. A
        /// version is looked up only for an index whose ID exists.
        /// </summary>
        private const string XML_KEY_FRONT_IR_CAMERA_DEVICE_ID = "FrontIRCamera_DEVICE_ID_0{0}";
        private const string XML_KEY_FRONT_IR_CAMERA_DEVICE_VERSION = "FrontIRCamera_DEVICE_VERSION_0{0}";
        private const string XML_KEY_FRONT_IR_CAMERA_BIOS_CHECK_RESULT = "FrontIRCamera_BIOS_CheckResult";
        private const string XML_KEY_FRONT_IR_CAMERA_DEVICE_CHECK_RESULT = "FrontIRCamera_DEVICE_VERSION_CheckResult";
        private const string XML_KEY_FRONT_IR_CAMERA_DEVICE_CHECKED_ID_RESULT = "FrontIRCamera_DEVICE_Checked_ID_Info";
        private const string XML_KEY_FRONT_IR_CAMERA_DEVICE_CHECKED_VERSION_RESULT = "FrontIRCamera_DEVICE_Checked_VERSION_Info";
        /// <summary>
        /// Shell property key whose value is the device's display name. GetCameraDeviceInfo
        /// compares it with the configured MIPI names for cameras whose ID does not match the USB
        /// pattern.
        /// </summary>
        private const string ITEM_NAME_DISPLAY = "System.ItemNameDisplay";
        /// <summary>
        /// Written by GetCameraDeviceInfo as decimal text into the current-user store; nothing in
        /// this class reads them back.
        /// </summary>
        private const string XML_KEY_THERMAL_CAMERA_BIOS_CHECK_RESULT = "ThermalCamera_BIOS_CheckResult";
        private const string XML_KEY_REALSENSE_CAMERA_BIOS_CHECK_RESULT = "RealSenseCamera_BIOS_CheckResult";
        private const string XML_KEY_SPECIAL_CAMERA_BIOS_CHECK_RESULT = "SpecialCamera_BIOS_CheckResult";

        private const bool DEFAULT_ENABLE_CAMERA_FRONT = true;
        private const bool DEFAULT_DISABLE_CAMERA_FRONT = false;
        private const bool DEFAULT_ENABLE_CAMERA_REAR = true;
        private const bool DEFAULT_DISABLE_CAMERA_REAR = false;
        /// <summary>
        /// The enable and disable defaults for each side are kept as opposite pairs by
        /// Get_DefaultInfoFromXML. RestoreDefault and IsDefault assign or compare both members of a
        /// pair.
        /// </summary>
        private bool m_fDefault_EnableCameraFront = true;
        private bool m_fDefault_DisableCameraFront;
        private bool m_fDefault_EnableCameraRear = true;
        private bool m_fDefault_DisableCameraRear;
        /// <summary>
        /// Default 300 ms, replaced by Get_DefaultInfoFromXML when the matching key parses as an
        /// integer. The number is passed unchecked to Thread.Sleep.
        /// </summary>
        private int m_iCheckStatusWait_Front = 300;
        private int m_iCheckStatusWait_Rear = 300;

        /// <summary>
        /// Set by the constructor after GetCameraDeviceInfo. When both are true, the constructor
        /// returns before texts, icons and defaults are set, and LoadedSuccess stays false.
        /// </summary>
        private bool m_fNotUseCameraUI_Front;
        private bool m_fNotUseCameraUI_Rear;
        /// <summary>
        /// True when the process runs elevated on an OS newer than 10.0.17134; DevCtrlSet is then
        /// launched from where it was found instead of from a copy.
        /// </summary>
        private bool m_fDirectRunAsAdmin;
        /// <summary>
        /// Result of CheckIRCameraDeviceDriverVersion_Front: one of the DEVICE_VER_* values,
        /// DEVICE_NOT_EXIST, or any other exit code DevCtrl returned.
        /// </summary>
        private int m_iIR_DevDrv_VersionInfo;
        /// <summary>
        /// Loaded from XML as 1 or another number. When true, the display name of each non-USB
        /// camera seen during enumeration is written to the CheckedMIPI keys.
        /// </summary>
        private bool m_fWrite_Checked_MIPI_ID;

        /// <summary>
        /// Keys in the defaults store that can override where DevCtrl and DevCtrlSet are looked
        /// for.
        /// </summary>
        private const string XML_KEY_TARGET_EXE_FILE_INFO = "FilePath";
        private const string XML_KEY_TARGET_SET_EXE_FILE_INFO = "SetFilePath";
        /// <summary>
        /// Command-line pieces concatenated without extra spaces. Enabling device X sends "-enable
        /// -target:X", and a busy-aware status query sends "-getstatus_cambusy -target:X".
        /// </summary>
        private const string TARGET_EXE_COMMAND_ENABLE = "-enable ";
        private const string TARGET_EXE_COMMAND_DISABLE = "-disable ";
        private const string TARGET_EXE_COMMAND_GET_STATUS = "-getstatus ";
        private const string TARGET_EXE_COMMAND_GET_STATUS_WITH_BUSY = "-getstatus_cambusy ";
        private const string TARGET_EXE_PARAM_TARGET = "-target:";
        /// <summary>
        /// Driver-version check arguments. With ID A and version 1.2,
        /// CheckIRCameraDeviceDriverVersion_Front sends "-chk_drv_ver -target:A -drv_ver:1.2.",
        /// with the separator appended after the version.
        /// </summary>
        private const string TARGET_EXE_COMMAND_CHK_DRV_VER = "-chk_drv_ver ";
        private const string TARGET_EXE_PARAM_DRV_VER = " -drv_ver:";
        private const string TARGET_EXE_PARAM_DRV_VER_SEPALATER = ".";
        /// <summary>
        /// Upper bound in milliseconds (60 s) for each helper run. The UI thread is blocked for the
        /// whole wait.
        /// </summary>
        private const int WAIT_VALUE_FOR_TARGET_APP_EXIT = 60000;

        /// <summary>
        /// Exit codes of the helpers. DEVICE_NOT_EXIST is also what Execute_And_Wait_TARGET_APP
        /// returns when it cannot start the tool or read its exit code.
        /// </summary>
        private const int NON_ADMIN_ERROR = -2;
        private const int DEVICE_NOT_EXIST = -1;
        private const int DEVICE_STATE_UNKNOWN = 0;
        private const int DEVICE_STATE_ENABLE = 1;
        private const int DEVICE_STATE_DISABLE = 2;
        /// <summary>
        /// Only reported by the -getstatus_cambusy query; the radio Disable handlers refuse to
        /// disable a camera in this state.
        /// </summary>
        private const int DEVICE_STATE_BUSY = 4;
        /// <summary>
        /// Exit codes of the -chk_drv_ver command. DEVICE_VER_IS_NEW and DEVICE_NOT_EXIST both lead
        /// GetCameraDeviceInfo to suppress the front camera settings.
        /// </summary>
        private const int DEVICE_VER_IS_OLD = 0;
        private const int DEVICE_VER_IS_SAME = 1;
        private const int DEVICE_VER_IS_NEW = 2;
        /// <summary>
        /// Flag bit that may be OR-ed onto a status. For example, exit code 9 means enabled with a
        /// restart pending, and the status readers turn it into 1 plus fNeedRestart.
        /// </summary>
        private const int DEVICE_STATE_NEED_RESTART_BIT = 8;

        /// <summary>
        /// EXIST_MASK tests the setup-status word for presence. STATE_MASK tests the low two bits
        /// of the physical-device word for the enabled state.
        /// </summary>
        private const int BIOS_INFO_CAMERA_EXIST_MASK = 1;
        private const int BIOS_INFO_CAMERA_STATE_MASK = 3;
        /// <summary>
        /// Type and subtype codes handed unchanged to MiscDLL.GetDeviceEnableDisable by
        /// GetCameraDevice_BIOS_SetupState.
        /// </summary>
        private const ushort BIOS_INFO_CAMERA_ID_FRONT = 32793;
        private const ushort BIOS_INFO_CAMERA_ID_REAR = 32797;
        private const ushort BIOS_INFO_CAMERA_ID_THERMAL = 32811;
        private const ushort BIOS_INFO_CAMERA_ID_REALSENSE = 32812;
        private const ushort BIOS_INFO_CAMERA_SUB_NORMAL = 0;
        private const ushort BIOS_INFO_CAMERA_SUB_ID_IR_FRONT = 32769;
        private const ushort BIOS_INFO_CAMERA_SUB_ID_IR_FRONT_INBOX_DRV = 32770;

        /// <summary>
        /// Firmware results from GetCameraDevice_BIOS_SetupState: 0 means absent or unknown, 1
        /// enabled, 2 disabled. The values 1 and 2 equal DEVICE_STATE_ENABLE and
        /// DEVICE_STATE_DISABLE, which Update_TARGET_APP_Status relies on when it compares them.
        /// </summary>
        private int m_iBIOS_StatusCamera_Front;
        private int m_iBIOS_StatusCamera_Rear;
        private int m_iBIOS_StatusIRCamera_Front;
        /// <summary>
        /// 0 until GetCameraDeviceInfo decides. 1 means the front camera may be configured; 2 means
        /// its settings are hidden and every front action is skipped.
        /// </summary>
        private int m_iStatusIRCamera_Front;
        /// <summary>
        /// DEVICE_NOT_EXIST when the firmware reports no such camera, otherwise the firmware state
        /// 1 or 2.
        /// </summary>
        private int m_iBIOS_StatusThermalCamera;
        private int m_iBIOS_StatusRealSenseCamera;
        /// <summary>
        /// After GetCameraDeviceInfo this is -1 when neither extra rear camera is reported and 1
        /// when either one is. Any value other than -1 hides the rear settings.
        /// </summary>
        private int m_iStatusSpecialCamera_Rear;
        /// <summary>
        /// Number of extra rear cameras reported by firmware, 0 to 2 here, capped at 4. It decides
        /// how many USB back-panel cameras must be seen before the rear search stops, and whether
        /// the indexed rear IDs are saved.
        /// </summary>
        private int m_iSpecialCameraMax;
        /// <summary>
        /// Last statuses read by Update_TARGET_APP_Status or confirmed by a radio handler. Starting
        /// at 0 lets a first read of any other code count as a change.
        /// </summary>
        private int m_iStatusCamera_Front;
        private int m_iStatusCamera_Rear;
        /// <summary>
        /// Raised while code itself changes the radios. The Checked handlers still raise the
        /// setting-changed event but then return without launching a helper.
        /// </summary>
        private bool m_fUpdateIndicateNow;

        /// <summary>
        /// IDs passed after -target:. Null means no controllable device on that side, which makes
        /// status reads return DEVICE_NOT_EXIST and the radio handlers do nothing.
        /// </summary>
        private string m_strCameraDevID_Front;
        private string m_strCameraDevID_Rear;
        /// <summary>
        /// Rear IDs matched by the USB pattern, in enumeration order. They are saved under
        /// RearCameraDevID_0n keys only when extra rear cameras exist.
        /// </summary>
        private string[] m_p_strCameraDevID_Rear_Multi;
        /// <summary>
        /// FromLocalXML holds the current-user value. FromXML holds the all-user value and is read
        /// only when the current-user key is missing.
        /// </summary>
        private string m_strCameraDevID_FromXML_Front;
        private string m_strCameraDevID_FromXML_Rear;
        private string m_strCameraDevID_FromLocalXML_Front;
        private string m_strCameraDevID_FromLocalXML_Rear;
        /// <summary>
        /// Parallel arrays filled by GetMipiCameraDeviceInfo. Slot n pairs a display name with the
        /// device ID to use when an enumerated camera shows that name.
        /// </summary>
        private string[] m_p_strCamera_IsMipi_NameID_Front;
        private string[] m_p_strCamera_IsMipi_DeviceID_Front;
        private string[] m_p_strCamera_IsMipi_NameID_Rear;
        private string[] m_p_strCamera_IsMipi_DeviceID_Rear;
        private bool m_fCamera_IsMipi_Front;
        private bool m_fCamera_IsMipi_Rear;
        /// <summary>
        /// True only when the current-user store supplied a parsable IsMipi value. Together with
        /// both current-user IDs, these let GetCameraDeviceInfo skip enumeration.
        /// </summary>
        private bool m_fCamera_IsMipi_ValideBy_LocalXML_Front;
        private bool m_fCamera_IsMipi_ValideBy_LocalXML_Rear;
        private string[] m_p_strCamera_IR_DeviceID_Front;
        private string[] m_p_strCamera_IR_Device_DriverVersion_Front;

        private string m_strMessage_Camera_Device_Busy = Dashboard.Properties.Resources.UI0032_IDS_CAMERA_BUSY;
        private string m_strTitle = Dashboard.Properties.Resources.UI0032_ItemName;
        private string m_strMessage_Restart = Dashboard.Properties.Resources.UI0032_IDS_RESTART;
        private string m_strMessage_Need_Restart = Dashboard.Properties.Resources.UI0032_IDS_NEED_RESTART;
        /// <summary>
        /// Built by a static call during field initialization, before the constructor body runs. It
        /// is null when the stock icon cannot be obtained.
        /// </summary>
        private BitmapSource m_bitmapShieldIcon = MakeShiledIcon();

        /// <summary>
        /// 操作遅延依存プロパティ
        /// </summary>
        public static readonly DependencyProperty DieSoonProperty = DependencyProperty.Register(
            "DieSoon", typeof(bool),
            typeof(UserControlUI), new UIPropertyMetadata(false, new PropertyChangedCallback(OnDieSoon)));

        /// <summary>
        /// 操作無効化
        /// </summary>
        public bool DieSoon
        {
            get { return (bool)GetValue(DieSoonProperty); }
            set { SetValue(DieSoonProperty, value); }
        }

        /// <summary>
        /// 操作無効化
        /// </summary>
        private static void OnDieSoon(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every change of DieSoon, whether to true or to false. The copied DevCtrlSet
            // is deleted first, then the status timer is stopped.
            UserControlUI uc = d as UserControlUI;

            if( uc.m_bDevCtrlSetFile_TmpFolder_Copyed )
            {
                try
                {
                    // Any deletion failure is ignored, and the copy flag is left set.
                    System.IO.File.Delete(uc.m_strDevCtrlSet_FullPath);
                }
                catch (System.Exception)
                {
                    // Do Nothing...
                }
            }

            try
            {
                // The empty catch also covers a timer that was never created because Loaded did
                // not run or the constructor returned early.
                uc.dispatcherTimer.Stop();
            }
            catch
            {
                /* ignored */
            }
        }


        //deconstructor
        ~UserControlUI()
        {


        }

        /// <summary>
        /// Construction order matters. Helper paths are resolved before GetCameraDeviceInfo, whose
        /// IR driver check launches DevCtrl, and the per-side visibility flags are computed from
        /// its results before any control text is set.
        /// </summary>
        public UserControlUI(Dashboard.ICommonControl aCommonCtrl)
        {
            // InitializeComponent must come first so the named controls exist. With a null host
            // the method stops here, leaving _CommonCtrl null and LoadedSuccess false.
            this.InitializeComponent();
            if (aCommonCtrl == null)
            {
                return;
            }

            _CommonCtrl = aCommonCtrl;
            // The same data context serves as the binding source below and provides
            // RestoreDefaultMode and MiscDLL.
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            // バインド
            Binding bind = new Binding();
            bind.Source = _CommonCtrl.GetDashboardDataContext();
            // One-way binding of the host's DieSoon onto this control's DieSoon, so a change on
            // the host side reaches OnDieSoon.
            bind.Path = new System.Windows.PropertyPath("DieSoon", new object[0]);
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            System.Windows.Data.BindingOperations.SetBinding(this, DieSoonProperty, bind);


            // カメラID初期化
            m_CameraDeviceKinds = new DeviceInformation[2];
            // Slot 0 is filled with a front-panel device and slot 1 with a back-panel device
            // during enumeration.
            m_CameraDeviceKinds[0] = null;
            m_CameraDeviceKinds[1] = null;

            m_p_strCamera_IsMipi_NameID_Front = new string[MAX_MIPI_CAMERA_ITEMS];
            m_p_strCamera_IsMipi_DeviceID_Front = new string[MAX_MIPI_CAMERA_ITEMS];
            m_p_strCamera_IsMipi_NameID_Rear = new string[MAX_MIPI_CAMERA_ITEMS];
            m_p_strCamera_IsMipi_DeviceID_Rear = new string[MAX_MIPI_CAMERA_ITEMS];

            // All slots start null; GetMipiCameraDeviceInfo and GetFrontIRCameraDeviceInfo fill
            // only the indexes that XML defines.
            for (int iCnt = 0; iCnt < MAX_MIPI_CAMERA_ITEMS; iCnt++)
            {
                m_p_strCamera_IsMipi_NameID_Front[iCnt] = null;
                m_p_strCamera_IsMipi_DeviceID_Front[iCnt] = null;
                m_p_strCamera_IsMipi_NameID_Rear[iCnt] = null;
                m_p_strCamera_IsMipi_DeviceID_Rear[iCnt] = null;
            }

            m_p_strCamera_IR_DeviceID_Front = new string[MAX_IR_CAMERA_ITEMS];
            m_p_strCamera_IR_Device_DriverVersion_Front = new string[MAX_IR_CAMERA_ITEMS];

            for (int iCnt = 0; iCnt < MAX_IR_CAMERA_ITEMS; iCnt++)
            {
                m_p_strCamera_IR_DeviceID_Front[iCnt] = null;
                m_p_strCamera_IR_Device_DriverVersion_Front[iCnt] = null;
            }

            // Filled during enumeration with one USB back-panel ID per slot, in the order the
            // devices are seen.
            m_p_strCameraDevID_Rear_Multi = new string[MAX_REAR_CAMERA_ITEMS];

            for (int iCnt = 0; iCnt < MAX_REAR_CAMERA_ITEMS; iCnt++)
            {
                m_p_strCameraDevID_Rear_Multi[iCnt] = null;
            }

            // アプリケーションのフルパスを取得
            Get_TARGET_APP_FullPath();


            // カメラデバイス情報を取得
            GetCameraDeviceInfo();

            // カメラ設定UI非表示対応
            if(m_iStatusIRCamera_Front == 2)
            {
                // An IR front camera whose driver check returned DEVICE_VER_IS_NEW or
                // DEVICE_NOT_EXIST hides the front row.
                m_fNotUseCameraUI_Front = true;
            }
            else
            {
                // Without an ID the row is still shown when firmware says the camera exists (1 or
                // 2). A value of 0 means absent or an unanswered query.
                if ((m_strCameraDevID_Front == null) &&
                    (m_iBIOS_StatusCamera_Front != 2) && (m_iBIOS_StatusCamera_Front != 1))
                {
                    m_fNotUseCameraUI_Front = true;
                }
            }

            // An extra rear camera (status 1) hides the rear row whatever the rear ID is.
            if(m_iStatusSpecialCamera_Rear != -1 && m_iStatusSpecialCamera_Rear != 0)
            {
                m_fNotUseCameraUI_Rear = true;
            }
            else
            {
                if ((m_strCameraDevID_Rear == null) &&
                    (m_iBIOS_StatusCamera_Rear != 2) && (m_iBIOS_StatusCamera_Rear != 1))
                {
                    m_fNotUseCameraUI_Rear = true;
                }
            }
            // 両方非表示なら、以後の処理を行わない
            if (m_fNotUseCameraUI_Front && m_fNotUseCameraUI_Rear)
            {
                // Returning here skips the texts, icons and XML defaults, and LoadedSuccess stays
                // false. Timer creation is still left to Loaded.
                return;
            }

            // 表示文言を設定する
            _radioFrontEnable.Content = Dashboard.Properties.Resources.UI0032_IDS_Enable;
            // Texts come from resources, so each side's radios and label follow the UI language.
            _radioFrontDisable.Content = Dashboard.Properties.Resources.UI0032_IDS_Disable;
            _radioRearEnable.Content = Dashboard.Properties.Resources.UI0032_IDS_Enable;
            _radioRearDisable.Content = Dashboard.Properties.Resources.UI0032_IDS_Disable;


            label_Camera_Front.Content = Dashboard.Properties.Resources.UI0032_IDS_CameraTitle_Front;
            label_Camera_Rear.Content = Dashboard.Properties.Resources.UI0032_IDS_CameraTitle_Rear;

            // May assign null, leaving both shield images empty.
            _IconShieldFront.Source = m_bitmapShieldIcon;
            _IconShieldRear.Source = m_bitmapShieldIcon;

            // カメラ状態の定期チェック
            dispatcherTimer = null;

            // Get Value "Default" Settings form xml file.
            Get_DefaultInfoFromXML();

            // 正常にロードを行った場合のみ、Loadedの扱いとする
            _bloaded = true;

        }


        /// <summary>
        /// Replaces any earlier handler instead of adding to it.
        /// </summary>
        public void SetSettingChangedEvent(Dashboard.SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        /// <summary>
        /// 項目の状態をデフォルトへ戻す
        /// </summary>
        /// <returns>TRUE:成功</returns>
        public bool RestoreDefault()
        {
            // Returns true in every path. In RestoreDefaultMode the default state is sent straight
            // to DevCtrlSet without touching the radios. Otherwise the radios are set, and their
            // Checked handlers do the device work.
            bool Ret = false;

            if (_CommonCtrl.GetDashboardDataContext().RestoreDefaultMode)
            {
                string strOptionTmp = null;

                // The front is skipped when IR settings are suppressed, when firmware reports it
                // disabled (2) or when no ID was resolved. The rear check has no IR condition.
                if ((m_iStatusIRCamera_Front != 2) &&
                    (m_iBIOS_StatusCamera_Front != 2) && (m_strCameraDevID_Front != null))
                {
                    if (m_fDefault_EnableCameraFront == false)
                    {
                        strOptionTmp = TARGET_EXE_COMMAND_DISABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Front;
                    }
                    else
                    {
                        strOptionTmp = TARGET_EXE_COMMAND_ENABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Front;
                    }
                    // The exit code is discarded, and neither the radios nor m_iStatusCamera_Front
                    // are updated here.
                    Execute_And_Wait_TARGET_APP(strOptionTmp, true);
                }

                if ((m_iBIOS_StatusCamera_Rear != 2) && (m_strCameraDevID_Rear != null))
                {
                    if (m_fDefault_EnableCameraRear == false)
                    {
                        strOptionTmp = TARGET_EXE_COMMAND_DISABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Rear;
                    }
                    else
                    {
                        strOptionTmp = TARGET_EXE_COMMAND_ENABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Rear;
                    }
                    Execute_And_Wait_TARGET_APP(strOptionTmp, true);
                }
            }
            else
            {
                // フロント
                if ((m_iStatusIRCamera_Front != 2) &&
                    (m_iBIOS_StatusCamera_Front != 2) && (m_strCameraDevID_Front != null))
                {
                    // Setting IsChecked to true raises the Checked handler, which runs DevCtrlSet
                    // for that state because m_fUpdateIndicateNow is false here. Assigning a value
                    // the radio already has raises nothing.
                    _radioFrontEnable.IsChecked = m_fDefault_EnableCameraFront;
                    _radioFrontDisable.IsChecked = m_fDefault_DisableCameraFront;
                }

                // リア
                if ((m_iBIOS_StatusCamera_Rear != 2) && m_strCameraDevID_Rear != null)
                {
                    _radioRearEnable.IsChecked = m_fDefault_EnableCameraRear;
                    _radioRearDisable.IsChecked = m_fDefault_DisableCameraRear;
                }
                // fInit true forces both rows to be redrawn from a fresh status read and
                // suppresses the restart message.
                Update_TARGET_APP_Status(true);
            }
            Ret = true;

            return Ret;
        }

        /// <summary>
        /// 初期化完了後の状態がデフォルトのままかの確認
        /// </summary>
        /// <returns>TRUE:デフォルトのまま</returns>
        public bool IsDefault()
        {
            // Starts true so that a side which is skipped, hidden or unresolved counts as default;
            // with both sides skipped the result is true.
            bool flag = true;

            // フロント
            if ((m_iStatusIRCamera_Front != 2) &&
                (m_iBIOS_StatusCamera_Front != 2) && (m_strCameraDevID_Front != null))
            {
                // IsChecked is a nullable bool, so a null value never equals either default and
                // counts as changed.
                flag = (_radioFrontEnable.IsChecked == m_fDefault_EnableCameraFront) &&
                       (_radioFrontDisable.IsChecked == m_fDefault_DisableCameraFront);
                if (flag == false)
                {
                    return flag;
                }
            }

            // リア
            if ((m_iBIOS_StatusCamera_Rear != 2) && m_strCameraDevID_Rear != null)
            {
                flag = (_radioRearEnable.IsChecked == m_fDefault_EnableCameraRear) &&
                       (_radioRearDisable.IsChecked == m_fDefault_DisableCameraRear);
                if (flag == false)
                {
                    return flag;
                }
            }

            return flag;
        }

        /// <summary>
        /// Only forwards the change to the host; no device action follows.
        /// </summary>
        private void ChkBox_Custom_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        private void ChkBox_Custom_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Reads four integers from the defaults store. A parse failure returns false at once:
        /// values applied before it stay, and later keys are not read. A key that is not found
        /// leaves its built-in value.
        /// </summary>
        private bool Get_DefaultInfoFromXML()
        {
            bool fResult = false;
            // Reused for every read; its 250-character capacity is the buffer size passed to each
            // call.
            StringBuilder strTmp = new StringBuilder(250);
            int iOption;

            if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, XML_KEY_DEFAULT_CAMREA_STATUS_FRONT, 3, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    // For example, "0" selects Disable as the default, "1" or "7" select Enable,
                    // and "-1" leaves the built-in Enable default. Non-numeric text throws and
                    // ends the method.
                    iOption = Int32.Parse(strTmp.ToString());
                    if (iOption != -1)
                    {
                        if (iOption == 0)
                        {
                            m_fDefault_EnableCameraFront = false;
                            m_fDefault_DisableCameraFront = true;
                        }
                        else
                        {
                            m_fDefault_EnableCameraFront = true;
                            m_fDefault_DisableCameraFront = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    return fResult;
                }
            }

            if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, XML_KEY_DEFAULT_CAMREA_STATUS_REAR, 3, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    iOption = Int32.Parse(strTmp.ToString());
                    if (iOption != -1)
                    {
                        if (iOption == 0)
                        {
                            m_fDefault_EnableCameraRear = false;
                            m_fDefault_DisableCameraRear = true;
                        }
                        else
                        {
                            m_fDefault_EnableCameraRear = true;
                            m_fDefault_DisableCameraRear = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    return fResult;
                }
            }

            if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, XML_KEY_CHECK_STATUS_WAIT_FRONT, 3, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    // Taken as milliseconds without a range check.
                    m_iCheckStatusWait_Front = Int32.Parse(strTmp.ToString());
                }
                catch (Exception e)
                {
                    return fResult;
                }
            }

            if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, XML_KEY_CHECK_STATUS_WAIT_REAR, 3, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    m_iCheckStatusWait_Rear = Int32.Parse(strTmp.ToString());
                }
                catch (Exception e)
                {
                    return fResult;
                }
            }

            fResult = true;

            return fResult;
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // InitContextと初回イベントは重なる可能性があるのでここで判別する
            if (_bProcInitialized)
            {
                return;
            }
            // The first refresh runs with fInit true, so both rows are drawn even when no status
            // changed, and no restart message is shown.
            Update_TARGET_APP_Status(true);

            dispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            dispatcherTimer.Tick += new System.EventHandler(TimerTick);
            // TimeSpan(0, 0, 0, 2) takes days, hours, minutes and seconds, giving a two-second
            // interval.
            dispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, 2);
            // TimerTick stops the timer after one refresh, so this start yields a single delayed
            // check.
            dispatcherTimer.Start();

            _bProcInitialized = true;
        }
        /// <summary>
        /// カメラ状態チェック・タイマ
        /// </summary>
        private void StackPanel_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // ログイン直後は非表示(HOME表示)となっているので、ログイン後＝最初の表示時に0032pageを表示したタイミングで
            // タイマーを開始となるよう実装します。

            // 表示時
            if ((bool)e.NewValue)
            {
                // The timer exists only after Loaded, so visibility changes before that do
                // nothing. Each time the panel becomes visible, one more refresh is scheduled.
                if (dispatcherTimer != null && !dispatcherTimer.IsEnabled)
                {
                    dispatcherTimer.Start(); //表示時にタイマー開始
                }
                return;
            }
            // 非表示時
            if (dispatcherTimer != null && dispatcherTimer.IsEnabled)
            {
                // Hiding the panel cancels a pending refresh.
                dispatcherTimer.Stop(); //非表示時にタイマー停止
            }
        }
        /// <summary>
        /// カメラ状態チェック・タイマ
        /// </summary>

        private void TimerTick(object sender, EventArgs e)
        {
            // fInit false allows the restart message. The timer is stopped afterwards, so no
            // further refresh happens until the panel is shown again.
            Update_TARGET_APP_Status(false);

            dispatcherTimer.Stop();
        }

        /// <summary>
        /// For indexes 0 to 4, reads an IR device ID and its driver version from the defaults store
        /// and copies each value found into the current-user store. A version is looked up only
        /// when that index has an ID, so a slot holds an ID only, both values, or neither. Index 3
        /// uses the key FrontIRCamera_DEVICE_ID_03.
        /// </summary>
        private void GetFrontIRCameraDeviceInfo()
        {
            StringBuilder strTmp = new StringBuilder(250);
            string strTmpKey;

            for (int iCnt = 0; iCnt < MAX_IR_CAMERA_ITEMS; iCnt++)
            {
                strTmpKey = string.Format(XML_KEY_FRONT_IR_CAMERA_DEVICE_ID, iCnt);
                if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, strTmpKey, 3, strTmp, strTmp.Capacity) != 0)
                {
                    // メーカ指定のDevice
                    m_p_strCamera_IR_DeviceID_Front[iCnt] = strTmp.ToString();

                    // Mirrors the default value into the current-user store under the same key.
                    NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, strTmpKey, 0, m_p_strCamera_IR_DeviceID_Front[iCnt]);
                }
                else
                {
                    // メーカ非指定
                    m_p_strCamera_IR_DeviceID_Front[iCnt] = null;
                }

                if (m_p_strCamera_IR_DeviceID_Front[iCnt] != null)
                {
                    strTmpKey = string.Format(XML_KEY_FRONT_IR_CAMERA_DEVICE_VERSION, iCnt);
                    if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, strTmpKey, 3, strTmp, strTmp.Capacity) != 0)
                    {
                        m_p_strCamera_IR_Device_DriverVersion_Front[iCnt] = strTmp.ToString();

                        NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, strTmpKey, 0, m_p_strCamera_IR_Device_DriverVersion_Front[iCnt]);
                    }
                    else
                    {
                        m_p_strCamera_IR_Device_DriverVersion_Front[iCnt] = null;
                    }
                }
                else
                {
                    m_p_strCamera_IR_Device_DriverVersion_Front[iCnt] = null;
                }
            }
        }

        /// <summary>
        /// First decides m_fWrite_Checked_MIPI_ID, taking the current-user value and falling back
        /// to the all-user value. Then, for indexes 0 to 4 on each side, it reads MIPI display
        /// names and their device IDs from the defaults store and mirrors each into the
        /// current-user store.
        /// </summary>
        private void GetMipiCameraDeviceInfo()
        {
            StringBuilder strTmp = new StringBuilder(250);
            string strTmpKey;

            // MIPI IDリテラルをセットするかをチェック
            if (NativeMethods.PdUwpXmlLoadCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_WRITE_CHECKED_MIPI_ID, 0, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    if (Int32.Parse(strTmp.ToString()) == 1)
                    {
                        m_fWrite_Checked_MIPI_ID = true;
                    }
                    else
                    {
                        m_fWrite_Checked_MIPI_ID = false;
                    }
                }
                catch (Exception e)
                {
                    // The error is shown to the user, and the method continues with the flag
                    // unchanged.
                    MessageBox.Show(e.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }
            else if (NativeMethods.PdUwpXmlLoadAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_WRITE_CHECKED_MIPI_ID, 1, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    if (Int32.Parse(strTmp.ToString()) == 1)
                    {
                        m_fWrite_Checked_MIPI_ID = true;
                    }
                    else
                    {
                        m_fWrite_Checked_MIPI_ID = false;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }


            for (int iCnt = 0; iCnt < MAX_MIPI_CAMERA_ITEMS; iCnt++)
            {
                strTmpKey = string.Format(XML_KEY_MIPI_CAMREA_NAME_ID_FRONT_BASE, iCnt);
                if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, strTmpKey, 3, strTmp, strTmp.Capacity) != 0)
                {
                    // メーカ指定のDevice
                    m_p_strCamera_IsMipi_NameID_Front[iCnt] = strTmp.ToString();

                    NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, strTmpKey, 0, m_p_strCamera_IsMipi_NameID_Front[iCnt]);
                }
                else
                {
                    // メーカ非指定
                    m_p_strCamera_IsMipi_NameID_Front[iCnt] = null;
                }

                // A device ID is looked up only for an index with a name, so a device slot is null
                // whenever its name slot is.
                if (m_p_strCamera_IsMipi_NameID_Front[iCnt] != null)
                {
                    strTmpKey = string.Format(XML_KEY_MIPI_CAMREA_DEVICE_ID_FRONT_BASE, iCnt);
                    if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, strTmpKey, 3, strTmp, strTmp.Capacity) != 0)
                    {
                        m_p_strCamera_IsMipi_DeviceID_Front[iCnt] = strTmp.ToString();

                        NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, strTmpKey, 0, m_p_strCamera_IsMipi_DeviceID_Front[iCnt]);
                    }
                    else
                    {
                        m_p_strCamera_IsMipi_DeviceID_Front[iCnt] = null;
                    }
                }
                else
                {
                    m_p_strCamera_IsMipi_DeviceID_Front[iCnt] = null;
                }


                strTmpKey = string.Format(XML_KEY_MIPI_CAMREA_NAME_ID_REAR_BASE, iCnt);
                if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, strTmpKey, 3, strTmp, strTmp.Capacity) != 0)
                {
                    // メーカ指定のDevice
                    m_p_strCamera_IsMipi_NameID_Rear[iCnt] = strTmp.ToString();

                    NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, strTmpKey, 0, m_p_strCamera_IsMipi_NameID_Rear[iCnt]);
                }
                else
                {
                    // メーカ非指定
                    m_p_strCamera_IsMipi_NameID_Rear[iCnt] = null;
                }

                if (m_p_strCamera_IsMipi_NameID_Rear[iCnt] != null)
                {
                    strTmpKey = string.Format(XML_KEY_MIPI_CAMREA_DEVICE_ID_REAR_BASE, iCnt);
                    if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, strTmpKey, 3, strTmp, strTmp.Capacity) != 0)
                    {
                        m_p_strCamera_IsMipi_DeviceID_Rear[iCnt] = strTmp.ToString();

                        NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, strTmpKey, 0, m_p_strCamera_IsMipi_DeviceID_Rear[iCnt]);
                    }
                    else
                    {
                        m_p_strCamera_IsMipi_DeviceID_Rear[iCnt] = null;
                    }
                }
                else
                {
                    m_p_strCamera_IsMipi_DeviceID_Rear[iCnt] = null;
                }
            }
        }


        /// <summary>
        /// カメラ状態・BIOS情報取得
        /// </summary>
        private int GetCameraDevice_BIOS_SetupState(ushort usCameraType, ushort usCameraSubType)
        {
            // Maps the firmware query to 0, 1 or 2. It stays 0 when the call returns nonzero,
            // OutSetupError is nonzero, an exception occurs or the exist bit is clear. Example:
            // setup status 1 and physical 4 give 4 & 3 = 0, so 2 (disabled); setup status 1 and
            // physical 2 give 2, so 1 (enabled).
            int iRet = 0;
            byte OutSetupError = 0;
            ushort usCameraTypeTmp = usCameraType;
            ushort usCameraSubTypeTmp = usCameraSubType;
            ushort usPhysicalDev = 0;
            ushort usSetupStatus = 0;
            ushort usOsDev = 0;
            ushort usOsManage = 0;


            try
            {
                // The four ushort outputs come back by reference; only usSetupStatus and
                // usPhysicalDev are used.
                if (_CommonCtrl.GetDashboardDataContext().MiscDLL.GetDeviceEnableDisable(ref OutSetupError, usCameraTypeTmp, usCameraSubTypeTmp, ref usPhysicalDev, ref usSetupStatus, ref usOsDev, ref usOsManage) == 0)
                {
                    if (OutSetupError == 0)
                    {
                        if ((usSetupStatus & BIOS_INFO_CAMERA_EXIST_MASK) == 0)
                        {
                            // カメラ未搭載
                            iRet = 0;
                        }
                        else if ((usPhysicalDev & BIOS_INFO_CAMERA_STATE_MASK) == 0)
                        {
                            // カメラ搭載・無効
                            iRet = 2;
                        }
                        else
                        {
                            // カメラ搭載・有効
                            iRet = 1;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Do Nothing...
            }
            return iRet;
        }

        /// <summary>
        /// カメラデバイス情報を取得
        /// </summary>
        private void GetCameraDeviceInfo()
        {
            // Works in stages. It reads stored IDs and IsMipi flags, queries firmware states,
            // adopts stored IDs and runs the IR driver check. It returns early when the
            // current-user store already held everything; otherwise it enumerates and resolves the
            // final values. The two local strings hold what is finally saved for each side, which
            // may be an ID, NON or empty.
            string strCameraDevID_CheckIRFront = null;
            string strCameraDevID_CheckRearFort = null;
            bool fFront_Camera_Exist = false;
            bool fRear_Camera_Exist = false;
            StringBuilder strTmp = new StringBuilder(250);
            string strIsMipi;
            int iRegEx;
            int iCnt;
            int iCntRearMulti = 0;
            // Reset so that repeated calls count the extra rear cameras from zero.
            m_iSpecialCameraMax = 0;

            // HKCUのXML登録済情報(無くても良い)を取得する
            if (NativeMethods.PdUwpXmlLoadCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_FRONT, 0, strTmp, strTmp.Capacity) != 0)
            {
                m_strCameraDevID_FromLocalXML_Front = strTmp.ToString();
            }
            else
            {
                // The all-user value is consulted only when the current-user key is missing, so at
                // most one of the two front fields is set here.
                if (NativeMethods.PdUwpXmlLoadAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_FRONT, 1, strTmp, strTmp.Capacity) != 0)
                {
                    m_strCameraDevID_FromXML_Front = strTmp.ToString();
                }
            }

            if (NativeMethods.PdUwpXmlLoadCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_REAR, 0, strTmp, strTmp.Capacity) != 0)
            {
                m_strCameraDevID_FromLocalXML_Rear = strTmp.ToString();
            }
            else
            {
                if (NativeMethods.PdUwpXmlLoadAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_REAR, 1, strTmp, strTmp.Capacity) != 0)
                {
                    m_strCameraDevID_FromXML_Rear = strTmp.ToString();
                }
            }

            // A parsable current-user value also marks the flag as validated, which the early
            // return further down requires. The all-user fallback does not mark it.
            if (NativeMethods.PdUwpXmlLoadCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_FRONT, 0, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    if (Int32.Parse(strTmp.ToString()) == 1)
                    {
                        m_fCamera_IsMipi_Front = true;
                    }
                    else
                    {
                        m_fCamera_IsMipi_Front = false;
                    }
                    m_fCamera_IsMipi_ValideBy_LocalXML_Front = true;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }
            else if (NativeMethods.PdUwpXmlLoadAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_FRONT, 1, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    if (Int32.Parse(strTmp.ToString()) == 1)
                    {
                        m_fCamera_IsMipi_Front = true;
                    }
                    else
                    {
                        m_fCamera_IsMipi_Front = false;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }

            if (NativeMethods.PdUwpXmlLoadCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_REAR, 0, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    if (Int32.Parse(strTmp.ToString()) == 1)
                    {
                        m_fCamera_IsMipi_Rear = true;
                    }
                    else
                    {
                        m_fCamera_IsMipi_Rear = false;
                    }
                    m_fCamera_IsMipi_ValideBy_LocalXML_Rear = true;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }
            else if (NativeMethods.PdUwpXmlLoadAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_REAR, 1, strTmp, strTmp.Capacity) != 0)
            {
                try
                {
                    if (Int32.Parse(strTmp.ToString()) == 1)
                    {
                        m_fCamera_IsMipi_Rear = true;
                    }
                    else
                    {
                        m_fCamera_IsMipi_Rear = false;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                }
            }

            // BIOS情報を取得する
            m_iBIOS_StatusCamera_Front = GetCameraDevice_BIOS_SetupState(BIOS_INFO_CAMERA_ID_FRONT, BIOS_INFO_CAMERA_SUB_NORMAL);
            m_iBIOS_StatusCamera_Rear = GetCameraDevice_BIOS_SetupState(BIOS_INFO_CAMERA_ID_REAR, BIOS_INFO_CAMERA_SUB_NORMAL);
            // The IR state is queried with the front type and the IR subtype; only a result of 1
            // triggers the driver check below.
            m_iBIOS_StatusIRCamera_Front = GetCameraDevice_BIOS_SetupState(BIOS_INFO_CAMERA_ID_FRONT, BIOS_INFO_CAMERA_SUB_ID_IR_FRONT);

            // Thermal SenorHUB and Thermal mobile camera
            iRegEx = GetCameraDevice_BIOS_SetupState(BIOS_INFO_CAMERA_ID_THERMAL, BIOS_INFO_CAMERA_SUB_NORMAL);
            // An absent extra camera is recorded as DEVICE_NOT_EXIST rather than 0, so it can be
            // told apart from the 1 or 2 of a present one.
            if (iRegEx == 0)
            {
                m_iBIOS_StatusThermalCamera = DEVICE_NOT_EXIST;
            }
            else
            {
                m_iBIOS_StatusThermalCamera = iRegEx;
                m_iSpecialCameraMax++;
            }

            // RealSense and Realsense SenorHUB
            iRegEx = GetCameraDevice_BIOS_SetupState(BIOS_INFO_CAMERA_ID_REALSENSE, BIOS_INFO_CAMERA_SUB_NORMAL);
            if (iRegEx == 0)
            {
                m_iBIOS_StatusRealSenseCamera = DEVICE_NOT_EXIST;
            }
            else
            {
                m_iBIOS_StatusRealSenseCamera = iRegEx;
                m_iSpecialCameraMax++;
            }

            // max = 4
            if (m_iSpecialCameraMax > 4)
            {
                m_iSpecialCameraMax = 4;
            }

            // Either extra camera being present yields 1; the two present-camera branches set the
            // same value.
            if ((m_iBIOS_StatusRealSenseCamera == DEVICE_NOT_EXIST) &&
                (m_iBIOS_StatusThermalCamera == DEVICE_NOT_EXIST))
            {
                m_iStatusSpecialCamera_Rear = -1; // None
            }
            else if ((m_iBIOS_StatusThermalCamera != 0) &&
                     (m_iBIOS_StatusThermalCamera != DEVICE_NOT_EXIST))
            {
                m_iStatusSpecialCamera_Rear = 1; // Thermal Camera
            }
            else if ((m_iBIOS_StatusRealSenseCamera != 0) &&
                     (m_iBIOS_StatusRealSenseCamera != DEVICE_NOT_EXIST))
            {
                m_iStatusSpecialCamera_Rear = 1; // RealSense Camera
            }


            // HKCUのXML登録済情報(無くても良い)を確認する
            if ((m_strCameraDevID_FromLocalXML_Front != null) && (m_strCameraDevID_FromLocalXML_Front != "") &&
                (m_strCameraDevID_FromLocalXML_Front != XML_DATA_CAMERA_DEVICE_NON))
            {
                // Current-user IDs are adopted first; enumeration below may still replace them.
                m_strCameraDevID_Front = m_strCameraDevID_FromLocalXML_Front;
            }
            if ((m_strCameraDevID_FromLocalXML_Rear != null) && (m_strCameraDevID_FromLocalXML_Rear != "") &&
                (m_strCameraDevID_FromLocalXML_Rear != XML_DATA_CAMERA_DEVICE_NON))
            {
                m_strCameraDevID_Rear = m_strCameraDevID_FromLocalXML_Rear;
            }

            // フロントカメラがIRカメラの場合に、IRドライバ情報を優先取得とする
            GetFrontIRCameraDeviceInfo();

            // The driver check launches DevCtrl, so it depends on the paths resolved earlier in
            // the constructor.
            if (m_iBIOS_StatusIRCamera_Front == 1)
            {
                m_iIR_DevDrv_VersionInfo = CheckIRCameraDeviceDriverVersion_Front();

                if (m_iIR_DevDrv_VersionInfo == DEVICE_VER_IS_NEW)
                {
                    // DEVICE_VER_IS_NEW suppresses the front settings and sets the current-user
                    // copy to NON. NON counts as present for the early-return test below.
                    strCameraDevID_CheckIRFront = XML_DATA_CAMERA_DEVICE_NON;
                    m_strCameraDevID_FromLocalXML_Front = XML_DATA_CAMERA_DEVICE_NON;

                    m_iStatusIRCamera_Front = 2;
                    //寿命により設定を行わない。
                }
                else if (m_iIR_DevDrv_VersionInfo == DEVICE_NOT_EXIST)
                {
                    // DEVICE_NOT_EXIST is handled like a newer driver. Execute_And_Wait_TARGET_APP
                    // also returns it when DevCtrl cannot be run, and the check returns it when no
                    // ID/version pair is configured.
                    strCameraDevID_CheckIRFront = XML_DATA_CAMERA_DEVICE_NON;
                    m_strCameraDevID_FromLocalXML_Front = XML_DATA_CAMERA_DEVICE_NON;

                    m_iStatusIRCamera_Front = 2;
                    // 寿命により設定を行わない。
                }
                else if ((m_iIR_DevDrv_VersionInfo == DEVICE_VER_IS_SAME) || (m_iIR_DevDrv_VersionInfo == DEVICE_VER_IS_OLD))
                {
                    // Other exit codes leave m_iStatusIRCamera_Front at 0, and the check is
                    // repeated after enumeration.
                    m_iStatusIRCamera_Front = 1;
                }
            }
            else
            {
                // Without an enabled IR camera the front is configurable, and the value to save
                // starts as the current ID, possibly null.
                strCameraDevID_CheckIRFront = m_strCameraDevID_Front;
                m_iStatusIRCamera_Front = 1;
            }

            // HKCUのXML登録済情報(無くても良い)がIRカメラにて最初に取得済とIR以外のカメラが正常だったなら再度HW操作をしない。（処理速度向上目的）
            if ((m_strCameraDevID_FromLocalXML_Front != null) && (m_strCameraDevID_FromLocalXML_Front != "") &&
                (m_strCameraDevID_FromLocalXML_Rear != null) && (m_strCameraDevID_FromLocalXML_Rear != "") &&
                (m_fCamera_IsMipi_ValideBy_LocalXML_Front) && (m_fCamera_IsMipi_ValideBy_LocalXML_Rear))
            {
                // Skips the MIPI lookup, the enumeration and all saving when both current-user IDs
                // and both current-user IsMipi flags were present; the values read from the stores
                // then stand as they are.
                return;
            }

            // MIPI Camera Logic.
            GetMipiCameraDeviceInfo();

            // Matches any four characters, a VID/PID pair and a one- or two-character interface
            // number, such as USB#VID_0001&PID_0002&MI_00 inside a device path.
            Regex regex = new Regex("....VID_....&PID_....&MI_..?", RegexOptions.IgnoreCase);

            var devices = DeviceInformation.FindAllAsync(DeviceClass.VideoCapture);

            // FindAllAsync is polled every 10 ms on the calling thread until it leaves the Started
            // state, so the constructor blocks for the whole enumeration.
            while (devices.Status == Windows.Foundation.AsyncStatus.Started)
            {
                Thread.Sleep(10);
            }
            m_CameraDevices = devices.GetResults();

            if (m_CameraDevices.Count != 0)
            {
                for (int iCntDev = 0; iCntDev < m_CameraDevices.Count; iCntDev++)
                {
                    // Devices without an enclosure location, or on a panel other than front or
                    // back, are ignored.
                    if (m_CameraDevices[iCntDev].EnclosureLocation != null)
                    {

                        if (m_CameraDevices[iCntDev].EnclosureLocation.Panel == Windows.Devices.Enumeration.Panel.Front)
                        {
                            m_CameraDeviceKinds[0] = m_CameraDevices[iCntDev];

                            strCameraDevID_CheckIRFront = m_CameraDeviceKinds[0].Id.ToUpper();
                            Match match = regex.Match(strCameraDevID_CheckIRFront);

                            if (match.Success)
                            {
                                string matchTmp = match.Value;
                                // '#' separators become backslashes, turning
                                // USB#VID_0001&PID_0002&MI_00 into USB\VID_0001&PID_0002&MI_00,
                                // the form passed after -target:.
                                m_strCameraDevID_Front = matchTmp.Replace('#', '\\');
                                m_fCamera_IsMipi_Front = false;
                            }
                            else
                            {
                                // A device whose ID does not match the USB pattern is looked up by
                                // display name among the configured MIPI names.
                                foreach (KeyValuePair<string, object> property in m_CameraDevices[iCntDev].Properties)
                                {
                                    if (property.Key == ITEM_NAME_DISPLAY)
                                    {
                                        for (int iCntMipi = 0; iCntMipi < MAX_MIPI_CAMERA_ITEMS; iCntMipi++)
                                        {
                                            if ((m_p_strCamera_IsMipi_NameID_Front[iCntMipi] != null) &&
                                                ((string)property.Value == m_p_strCamera_IsMipi_NameID_Front[iCntMipi]))
                                            {
                                                // The first matching slot wins.
                                                m_strCameraDevID_Front = m_p_strCamera_IsMipi_DeviceID_Front[iCntMipi];
                                                break;
                                            }
                                        }

                                        // The display name is written whether or not a configured
                                        // name matched.
                                        if (m_fWrite_Checked_MIPI_ID)
                                        {
                                            string strTmpNameId = (string)property.Value;
                                            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_CHECKED_MIPI_ID_FRONT, 0, strTmpNameId);
                                        }

                                        // m_strCameraDevID_Front may already hold a current-user
                                        // ID adopted earlier, in which case the MIPI flag is set
                                        // here even without a name match.
                                        if (m_strCameraDevID_Front == null)
                                        {
                                            break;
                                        }
                                        m_fCamera_IsMipi_Front = true;
                                        break;
                                    }
                                }
                            }
                            // Set for any front-panel device, matched or not, so the search can
                            // stop once the rear condition is also met.
                            fFront_Camera_Exist = true;
                        }
                        else if (m_CameraDevices[iCntDev].EnclosureLocation.Panel == Windows.Devices.Enumeration.Panel.Back)
                        {
                            m_CameraDeviceKinds[1] = m_CameraDevices[iCntDev];
                            strCameraDevID_CheckRearFort = m_CameraDeviceKinds[1].Id.ToUpper();

                            Match match = regex.Match(strCameraDevID_CheckRearFort);

                            if (match.Success)
                            {
                                string matchTmp = match.Value;
                                m_strCameraDevID_Rear = matchTmp.Replace('#', '\\');
                                m_fCamera_IsMipi_Rear = false;

                                // Every USB back-panel ID is appended; m_strCameraDevID_Rear keeps
                                // the last one.
                                m_p_strCameraDevID_Rear_Multi[iCntRearMulti] = m_strCameraDevID_Rear;
                                iCntRearMulti++;

                            }
                            else
                            {
                                foreach (KeyValuePair<string, object> property in m_CameraDevices[iCntDev].Properties)
                                {
                                    if (property.Key == ITEM_NAME_DISPLAY)
                                    {
                                        for (iCnt = 0; iCnt < MAX_MIPI_CAMERA_ITEMS; iCnt++)
                                        {
                                            if ((m_p_strCamera_IsMipi_NameID_Rear[iCnt] != null) &&
                                                ((string)property.Value == m_p_strCamera_IsMipi_NameID_Rear[iCnt]))
                                            {
                                                m_strCameraDevID_Rear = m_p_strCamera_IsMipi_DeviceID_Rear[iCnt];
                                                break;
                                            }
                                        }

                                        if (m_fWrite_Checked_MIPI_ID)
                                        {
                                            string strTmpNameId = (string)property.Value;
                                            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_CHECKED_MIPI_ID_REAR, 0, strTmpNameId);
                                        }

                                        if (m_strCameraDevID_Rear == null)
                                        {
                                            break;
                                        }
                                        m_fCamera_IsMipi_Rear = true;
                                        break;
                                    }
                                }
                            }
                            // The rear search counts as done only after more USB back-panel
                            // cameras than extra rear cameras were seen. With one extra camera,
                            // the first match gives 1, which is not above 1, and the second gives
                            // 2.
                            if (iCntRearMulti > m_iSpecialCameraMax)
                            {
                                fRear_Camera_Exist = true;
                            }
                        }
                    }
                    // Enumeration stops once both sides are found; otherwise every device is
                    // examined.
                    if (fFront_Camera_Exist)
                    {
                        if (fRear_Camera_Exist)
                        {
                            break;
                        }
                    }
                }
            }
            // menu setting
            if (m_strCameraDevID_Front != null)
            {
                // With an ID and an enabled IR camera, the driver check runs again if the earlier
                // one left the status at 0.
                if (m_iBIOS_StatusIRCamera_Front == 1)
                {
                    if (m_iStatusIRCamera_Front == 0)
                    {
                        m_iIR_DevDrv_VersionInfo = CheckIRCameraDeviceDriverVersion_Front();

                        if (m_iIR_DevDrv_VersionInfo == DEVICE_VER_IS_NEW)
                        {
                            strCameraDevID_CheckIRFront = XML_DATA_CAMERA_DEVICE_NON;

                            m_iStatusIRCamera_Front = 2;
                            // 寿命により設定を行わない。
                        }
                        else if (m_iIR_DevDrv_VersionInfo == DEVICE_NOT_EXIST)
                        {
                            strCameraDevID_CheckIRFront = XML_DATA_CAMERA_DEVICE_NON;

                            m_iStatusIRCamera_Front = 2;
                            // 寿命により設定を行わない。
                        }
                        else if ((m_iIR_DevDrv_VersionInfo == DEVICE_VER_IS_SAME) || (m_iIR_DevDrv_VersionInfo == DEVICE_VER_IS_OLD))
                        {
                            strCameraDevID_CheckIRFront = m_strCameraDevID_Front;
                            m_iStatusIRCamera_Front = 1;
                        }
                    }
                    else if (m_iStatusIRCamera_Front == 2)
                    {
                        // An already suppressed IR front saves NON.
                        strCameraDevID_CheckIRFront = XML_DATA_CAMERA_DEVICE_NON;
                    }
                    else
                    {
                        strCameraDevID_CheckIRFront = m_strCameraDevID_Front;
                    }
                }
                else
                {
                    // A non-IR front with an ID is configurable and saves that ID.
                    strCameraDevID_CheckIRFront = m_strCameraDevID_Front;
                    m_iStatusIRCamera_Front = 1;
                }
            }
            else
            {
                if ((m_iBIOS_StatusCamera_Front != 2) && (m_iBIOS_StatusCamera_Front != 1))
                {
                    // With no ID and no camera reported by firmware, NON is saved.
                    strCameraDevID_CheckIRFront = XML_DATA_CAMERA_DEVICE_NON;
                }
                else if ((m_iBIOS_StatusCamera_Front == 2) && (m_strCameraDevID_FromXML_Front != null) &&
                        (m_strCameraDevID_FromXML_Front != ""))
                {
                    // Firmware reports a camera but enumeration found none. The all-user ID is
                    // reused and, unless it is NON, adopted so the radios can still target it.
                    strCameraDevID_CheckIRFront = m_strCameraDevID_FromXML_Front;
                    if (strCameraDevID_CheckIRFront != XML_DATA_CAMERA_DEVICE_NON)
                    {
                        m_strCameraDevID_Front = strCameraDevID_CheckIRFront;
                    }
                }
                else if ((m_iBIOS_StatusCamera_Front == 1) && (m_strCameraDevID_FromXML_Front != null) &&
                        (m_strCameraDevID_FromXML_Front != ""))
                {
                    strCameraDevID_CheckIRFront = m_strCameraDevID_FromXML_Front;
                    if (strCameraDevID_CheckIRFront != XML_DATA_CAMERA_DEVICE_NON)
                    {
                        m_strCameraDevID_Front = strCameraDevID_CheckIRFront;
                    }
                }
                else
                {
                    // Firmware reports a camera but nothing is stored, so an empty string is
                    // saved.
                    strCameraDevID_CheckIRFront = "";
                }
            }

            /* Special Camera(back) for ThermalCam & RealSenseCam */

            if (m_iStatusSpecialCamera_Rear == 1)
            {
                // With an extra rear camera present, NON is saved and the ID is cleared, so no
                // rear helper command is built and RestoreDefault skips the rear.
                strCameraDevID_CheckRearFort = XML_DATA_CAMERA_DEVICE_NON;
                m_strCameraDevID_Rear = null;
            }
            else if (m_strCameraDevID_Rear != null)
            {
                strCameraDevID_CheckRearFort = m_strCameraDevID_Rear;
            }
            else
            {
                if ((m_iBIOS_StatusCamera_Rear != 2) && (m_iBIOS_StatusCamera_Rear != 1))
                {
                    strCameraDevID_CheckRearFort = XML_DATA_CAMERA_DEVICE_NON;
                }
                else if ((m_iBIOS_StatusCamera_Rear == 2) && (m_strCameraDevID_FromXML_Rear != null) &&
                        (m_strCameraDevID_FromXML_Rear != ""))
                {
                    strCameraDevID_CheckRearFort = m_strCameraDevID_FromXML_Rear;
                    if (strCameraDevID_CheckRearFort != XML_DATA_CAMERA_DEVICE_NON)
                    {
                        m_strCameraDevID_Rear = strCameraDevID_CheckRearFort;
                    }
                }
                else if ((m_iBIOS_StatusCamera_Rear == 1) && (m_strCameraDevID_FromXML_Rear != null) &&
                        (m_strCameraDevID_FromXML_Rear != ""))
                {
                    strCameraDevID_CheckRearFort = m_strCameraDevID_FromXML_Rear;
                    if (strCameraDevID_CheckRearFort != XML_DATA_CAMERA_DEVICE_NON)
                    {
                        m_strCameraDevID_Rear = strCameraDevID_CheckRearFort;
                    }
                }
                else
                {
                    strCameraDevID_CheckRearFort = "";
                }
            }
            //  Save BIOS and CameraID to Xml
            /* MUT用の情報取得手段として、BIOS情報をXMLへ格納する。*/
            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_THERMAL_CAMERA_BIOS_CHECK_RESULT, 0, string.Format("{0}", m_iBIOS_StatusThermalCamera));
            // Firmware results and the extra-camera status are written as decimal text, for
            // example -1 for an absent camera.
            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_REALSENSE_CAMERA_BIOS_CHECK_RESULT, 0, string.Format("{0}", m_iBIOS_StatusRealSenseCamera));
            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_SPECIAL_CAMERA_BIOS_CHECK_RESULT, 0, string.Format("{0}", m_iStatusSpecialCamera_Rear));

            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_FRONT_IR_CAMERA_BIOS_CHECK_RESULT, 0, string.Format("{0}", m_iBIOS_StatusIRCamera_Front));

            // Each resolved value goes to both the current-user and the all-user store. The
            // current-user copy is what the next run's early-return check reads.
            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_FRONT, 0, strCameraDevID_CheckIRFront);
            NativeMethods.PdUwpXmlSaveAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_FRONT, 1, strCameraDevID_CheckIRFront);

            // Flags are saved as "0" or "1", the form the Int32.Parse checks above read back.
            if (m_fCamera_IsMipi_Front == false)
            {
                strIsMipi = "0";
            }
            else
            {
                strIsMipi = "1";
            }
            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_FRONT, 0, strIsMipi);
            NativeMethods.PdUwpXmlSaveAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_FRONT, 1, strIsMipi);

            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_REAR, 0, strCameraDevID_CheckRearFort);
            NativeMethods.PdUwpXmlSaveAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_ID_REAR, 1, strCameraDevID_CheckRearFort);

            // Indexed rear IDs are saved only when an extra rear camera exists; slot 1 goes under
            // RearCameraDevID_01.
            if (m_iSpecialCameraMax > 0)
            {
                for (iCnt = 0; iCnt < MAX_REAR_CAMERA_ITEMS; iCnt++)
                {
                    if (m_p_strCameraDevID_Rear_Multi[iCnt] != null)
                    {
                        string strCamIDKey;
                        strCamIDKey = string.Format(XML_KEY_CAMREA_DEVICE_ID_REAR_BASE, iCnt);
                        NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, strCamIDKey, 0, m_p_strCameraDevID_Rear_Multi[iCnt]);
                        NativeMethods.PdUwpXmlSaveAllUser(XML_CAMERA_DEVICE_ID, strCamIDKey, 1, m_p_strCameraDevID_Rear_Multi[iCnt]);
                    }
                }
            }

            if (m_fCamera_IsMipi_Rear == false)
            {
                strIsMipi = "0";
            }
            else
            {
                strIsMipi = "1";
            }
            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_REAR, 0, strIsMipi);
            NativeMethods.PdUwpXmlSaveAllUser(XML_CAMERA_DEVICE_ID, XML_KEY_CAMERA_DEVICE_IS_MIPI_REAR, 1, strIsMipi);

        }



        /// <summary>
        /// Runs DevCtrl's driver-version check for each configured IR ID/version pair in index
        /// order and keeps the first exit code that is not DEVICE_NOT_EXIST. The pair that produced
        /// it goes to the checked-ID and checked-version keys. The result is saved before
        /// returning; it is DEVICE_NOT_EXIST when no pair is configured or no run answered.
        /// </summary>
        private int CheckIRCameraDeviceDriverVersion_Front()
        {
            string strOption;
            int iExitCode = DEVICE_NOT_EXIST;

            for (int iCnt = 0; iCnt < MAX_IR_CAMERA_ITEMS; iCnt++)
            {
                if ((m_p_strCamera_IR_DeviceID_Front[iCnt] != null) && (m_p_strCamera_IR_Device_DriverVersion_Front[iCnt] != null))
                {
                    strOption = TARGET_EXE_COMMAND_CHK_DRV_VER + TARGET_EXE_PARAM_TARGET +
                                        m_p_strCamera_IR_DeviceID_Front[iCnt] +
                                        TARGET_EXE_PARAM_DRV_VER + m_p_strCamera_IR_Device_DriverVersion_Front[iCnt] + TARGET_EXE_PARAM_DRV_VER_SEPALATER;
                    // Non-elevated DevCtrl is used. A missing tool returns DEVICE_NOT_EXIST, and
                    // the loop moves on to the next pair.
                    int iExitCodeTmp = Execute_And_Wait_TARGET_APP(strOption, false);
                    if (iExitCodeTmp != DEVICE_NOT_EXIST)
                    {
                        iExitCode = iExitCodeTmp;

                        NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_FRONT_IR_CAMERA_DEVICE_CHECKED_ID_RESULT, 0, m_p_strCamera_IR_DeviceID_Front[iCnt]);
                        NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_FRONT_IR_CAMERA_DEVICE_CHECKED_VERSION_RESULT, 0, m_p_strCamera_IR_Device_DriverVersion_Front[iCnt]);

                        break;
                    }
                }
            }

            NativeMethods.PdUwpXmlSaveCurrentUser(XML_CAMERA_DEVICE_ID, XML_KEY_FRONT_IR_CAMERA_DEVICE_CHECK_RESULT, 0, string.Format("{0}", iExitCode));
            return iExitCode;
        }

        /// <summary>
        /// カメラの状態を返す
        /// </summary>
        private int GetCameraDeviceStatus_Front(bool fWithBusyState, ref bool fNeedRestart)
        {
            // Depends on m_strCameraDevID_Front as set by GetCameraDeviceInfo. fWithBusyState
            // selects the query that may report DEVICE_STATE_BUSY. The restart bit is stripped
            // from the result and reported through fNeedRestart.
            fNeedRestart = false;

            string strOption;
            int iExitCode;

            if (m_strCameraDevID_Front != null)
            {
                if (fWithBusyState)
                {
                    strOption = TARGET_EXE_COMMAND_GET_STATUS_WITH_BUSY + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Front;
                }
                else
                {
                    strOption = TARGET_EXE_COMMAND_GET_STATUS + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Front;
                }
                iExitCode = Execute_And_Wait_TARGET_APP(strOption, false);

                // -1 and -2 are excluded because their two's-complement form has bit 8 set;
                // without this check, -1 would become -9 and report a restart. Example: exit code
                // 10 gives fNeedRestart true and a result of 2.
                if ((iExitCode != NON_ADMIN_ERROR) && (iExitCode != DEVICE_NOT_EXIST) && ((iExitCode & DEVICE_STATE_NEED_RESTART_BIT) == DEVICE_STATE_NEED_RESTART_BIT))
                {
                    fNeedRestart = true;
                    iExitCode &= ~DEVICE_STATE_NEED_RESTART_BIT;
                }
            }
            else
            {
                iExitCode = DEVICE_NOT_EXIST;
            }

            return iExitCode;
        }
        /// <summary>
        /// Same as the front version, for m_strCameraDevID_Rear. A rear ID cleared because of an
        /// extra rear camera yields DEVICE_NOT_EXIST without launching anything.
        /// </summary>
        private int GetCameraDeviceStatus_Rear(bool fWithBusyState, ref bool fNeedRestart)
        {
            fNeedRestart = false;

            string strOption;
            int iExitCode;

            if (m_strCameraDevID_Rear != null)
            {
                if (fWithBusyState)
                {
                    strOption = TARGET_EXE_COMMAND_GET_STATUS_WITH_BUSY + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Rear;
                }
                else
                {
                    strOption = TARGET_EXE_COMMAND_GET_STATUS + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Rear;
                }
                iExitCode = Execute_And_Wait_TARGET_APP(strOption, false);

                if ((iExitCode != NON_ADMIN_ERROR) && (iExitCode != DEVICE_NOT_EXIST) && ((iExitCode & DEVICE_STATE_NEED_RESTART_BIT) == DEVICE_STATE_NEED_RESTART_BIT))
                {
                    fNeedRestart = true;
                    iExitCode &= ~DEVICE_STATE_NEED_RESTART_BIT;
                }
            }
            else
            {
                iExitCode = DEVICE_NOT_EXIST;
            }

            return iExitCode;
        }
        /// <summary>
        /// Resolves both helper paths. Each starts as the assembly folder plus its \Control
        /// relative path, unless the defaults store holds a non-blank override. DevCtrl is adopted
        /// only if the file exists; DevCtrlSet is either used in place or copied into the app's
        /// local data folder. Returns true only when both were set up; the constructor ignores the
        /// value.
        /// </summary>
        private bool Get_TARGET_APP_FullPath()
        {
            bool fFound_DevSetCtrl = false;
            bool fFound_DevCtrl = false;
            string strTargetFullPath = null;
            string strTargetFullPath_DevCtrlSet = null;


            // The folder of the running assembly, not the current directory, anchors the default
            // paths.
            string strFolderPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string strTmpFolderPath = ApplicationData.Current.LocalFolder.Path;

            StringBuilder strTmp = new StringBuilder(250);
            string strTmpPathInfo;

            // ベースとなるのはDevCtrl.exe
            strTargetFullPath = strFolderPath + TARGET_EXE_FILE_INFO;

            if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, XML_KEY_TARGET_EXE_FILE_INFO, 3, strTmp, strTmp.Capacity) != 0)
            {
                strTmpPathInfo = strTmp.ToString();
                if (string.IsNullOrEmpty(strTmpPathInfo) == false && string.IsNullOrWhiteSpace(strTmpPathInfo) == false)
                {
                    strTargetFullPath = strTmpPathInfo;
                }
            }

            // A missing file leaves m_strDevCtrl_FullPath at its relative default.
            if (System.IO.File.Exists(strTargetFullPath))
            {
                m_strDevCtrl_FullPath = strTargetFullPath;
                fFound_DevCtrl = true;
            }

            // DevCtrlSet.exe
            strTargetFullPath = strFolderPath + TARGET_SET_EXE_FILE_INFO;
            if (NativeMethods.PdUwpXmlLoadDefault(XML_CAMERA_DEVICE_ID, XML_KEY_TARGET_SET_EXE_FILE_INFO, 3, strTmp, strTmp.Capacity) != 0)
            {
                strTmpPathInfo = strTmp.ToString();
                if (string.IsNullOrEmpty(strTmpPathInfo) == false && string.IsNullOrWhiteSpace(strTmpPathInfo) == false)
                {
                    strTargetFullPath = strTmpPathInfo;
                }
            }

            // and OS version Check.

            if (Dashboard.CheckAdmin.IsRunAsAdmin()) // Get if the app user is Admin.
            {
                System.Version sysver = System.Environment.OSVersion.Version;

                // Accepts any version above 10.0.17134: 10.0.17763 passes, while 10.0.17134 itself
                // and 6.3 do not.
                if ((sysver.Major > 10) || ((sysver.Major == 10) && (sysver.Minor > 0)) ||
                    ((sysver.Major == 10) && (sysver.Minor == 0) && (sysver.Build > 17134)))
                {
                    // Admin user case and newer OS windows10 1803,OS minor version is over specific one,then we need NOT "copy" settool app into the folder under Package.
                    // Admin user case and newer Widnow 11 or newer version. no more copy.
                    m_fDirectRunAsAdmin = true;
                }
            }

            if (System.IO.File.Exists(strTargetFullPath)) // setDev.exe is existed
            {
                // Non-elevated processes and older systems run a copy placed in the local data
                // folder, overwriting any earlier copy.
                if (m_fDirectRunAsAdmin == false)
                {
                    try
                    {
                        strTargetFullPath_DevCtrlSet = strTmpFolderPath + TARGET_SET_EXE_FILE_NAME;
                        System.IO.File.Copy(strTargetFullPath, strTargetFullPath_DevCtrlSet, true);
                        m_bDevCtrlSetFile_TmpFolder_Copyed = true;

                        m_strDevCtrlSet_FullPath = strTargetFullPath_DevCtrlSet;
                        fFound_DevSetCtrl = true;
                    }
                    catch (Exception e)
                    {
                        // A copy failure is shown, and the DevCtrlSet path stays at its relative
                        // default.
                        MessageBox.Show(e.Message, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                    }
                }
                else
                {
                    // direct call
                    m_strDevCtrlSet_FullPath = strTargetFullPath;
                    fFound_DevSetCtrl = true;
                    m_bDevCtrlSetFile_TmpFolder_Copyed = false;
                }
            }

            if ((fFound_DevSetCtrl) && (fFound_DevCtrl))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Launches DevCtrl, or DevCtrlSet with the runas verb when fRunAsProcFlg is true, waits up
        /// to 60 s and returns the exit code. The result is DEVICE_NOT_EXIST when the chosen file
        /// does not exist or when Start, WaitForExit or ExitCode throws. Only an exception outside
        /// that inner block shows the launch-failure message.
        /// </summary>
        private int Execute_And_Wait_TARGET_APP(string Arguments, bool fRunAsProcFlg)
        {
            int iExitCode = DEVICE_NOT_EXIST;

            try
            {
                using (System.Diagnostics.Process hProc = new System.Diagnostics.Process())
                {
                    if (!fRunAsProcFlg)
                    {
                        hProc.StartInfo.FileName = m_strDevCtrl_FullPath;
                        // With an empty working directory and a null verb, DevCtrl runs with the
                        // caller's rights.
                        hProc.StartInfo.WorkingDirectory = "";
                        hProc.StartInfo.Arguments = Arguments;
                        hProc.StartInfo.Verb = null;
                    }
                    else
                    {
                        hProc.StartInfo.FileName = m_strDevCtrlSet_FullPath;
                        hProc.StartInfo.WorkingDirectory = "";
                        hProc.StartInfo.Arguments = Arguments;
                        // runas asks the shell to start DevCtrlSet elevated.
                        hProc.StartInfo.Verb = "runas";
                    }

                    if (System.IO.File.Exists(hProc.StartInfo.FileName))
                    {
                        try
                        {
                            hProc.Start();

                            // A timed-out wait returns false without throwing. Reading ExitCode of
                            // a process that is still running then throws, and the catch turns
                            // that into DEVICE_NOT_EXIST.
                            hProc.WaitForExit(WAIT_VALUE_FOR_TARGET_APP_EXIT);

                            iExitCode = hProc.ExitCode;
                        }
                        catch (System.Exception e)
                        {
                            // Do Nothing...
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // エラーメッセージを表示 
                System.Windows.MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, System.Windows.MessageBoxButton.OK);
            }

            return iExitCode;
        }

        /// <summary>
        /// Reads both statuses through DevCtrl and marks a side changed when its code differs from
        /// the stored one; with fInit it redraws both sides anyway. Redraws run with
        /// m_fUpdateIndicateNow true so the radio handlers ignore them. A pending restart on either
        /// side shows a message, but only outside initialization.
        /// </summary>
        private void Update_TARGET_APP_Status(bool fInit)
        {
            bool fFrontNeedRestart = false;
            bool fRearNeedRestart = false;
            bool fFrontChanged = false;
            bool fRearChanged = false;

            int iNewStatusFront;
            int iNewStatusRear;

            iNewStatusFront = GetCameraDeviceStatus_Front(false, ref fFrontNeedRestart);
            // The stored status is updated here, before the redraw, so the next call compares
            // against this read.
            if (iNewStatusFront != m_iStatusCamera_Front)
            {
                fFrontChanged = true;
                m_iStatusCamera_Front = iNewStatusFront;
            }

            iNewStatusRear = GetCameraDeviceStatus_Rear(false, ref fRearNeedRestart);
            if (iNewStatusRear != m_iStatusCamera_Rear)
            {
                fRearChanged = true;
                m_iStatusCamera_Rear = iNewStatusRear;
            }

            if (fInit)
            {
                fFrontChanged = true;
                fRearChanged = true;
                m_fUpdateIndicateNow = true;
            }

            if (fFrontChanged)
            {
                m_fUpdateIndicateNow = true;
                // A suppressed IR front gets its row collapsed and its restart flag dropped.
                if (m_iStatusIRCamera_Front == 2)
                {
                    panel_CameraFront.Visibility = System.Windows.Visibility.Collapsed;
                    label_Camera_Front.Visibility = System.Windows.Visibility.Hidden;
                    FontImageFront.Visibility = System.Windows.Visibility.Hidden;
                    _radioFrontEnable.Visibility = System.Windows.Visibility.Hidden;
                    _radioFrontDisable.Visibility = System.Windows.Visibility.Hidden;

                    fFrontNeedRestart = false;
                }
                else if (m_strCameraDevID_Front != null)
                {
                    // 初めて設定するデバイス
                    // Getに失敗している場合
                    if (fFrontChanged)
                    {
                        panel_CameraFront.Visibility = System.Windows.Visibility.Visible;
                        label_Camera_Front.Visibility = System.Windows.Visibility.Visible;
                        FontImageFront.Visibility = System.Windows.Visibility.Visible;
                        _radioFrontEnable.Visibility = System.Windows.Visibility.Visible;
                        _radioFrontDisable.Visibility = System.Windows.Visibility.Visible;
                    }

                    // Status 1 or 2 sets the radios. A pending restart locks them, so no further
                    // change is attempted before the restart.
                    if ((m_iStatusCamera_Front == DEVICE_STATE_DISABLE) || (m_iStatusCamera_Front == DEVICE_STATE_ENABLE))
                    {
                        if (m_iStatusCamera_Front == DEVICE_STATE_DISABLE)
                        {
                            _radioFrontEnable.IsChecked = false;
                            _radioFrontDisable.IsChecked = true;
                        }
                        else  // ( m_iStatusCamera == DEVICE_STATE_ENABLE )
                        {
                            _radioFrontEnable.IsChecked = true;
                            _radioFrontDisable.IsChecked = false;
                        }
                        if (!fFrontNeedRestart)
                        {
                            _radioFrontEnable.IsEnabled = true;
                            _radioFrontDisable.IsEnabled = true;
                        }
                        else
                        {
                            _radioFrontEnable.IsEnabled = false;
                            _radioFrontDisable.IsEnabled = false;
                        }
                    }
                    else  if (m_iStatusCamera_Front == DEVICE_STATE_BUSY)
                    {
                        _radioFrontEnable.IsChecked = true;
                        _radioFrontDisable.IsChecked = false;
                    }
                    // 例外処理的な不定値
                    else
                    {
                        // Any other code (0, DEVICE_NOT_EXIST, NON_ADMIN_ERROR and so on) falls
                        // back to firmware. Firmware disabled shows Disable locked; otherwise both
                        // radios are cleared and locked.
                        if (m_iBIOS_StatusCamera_Front == DEVICE_STATE_DISABLE)
                        {
                            _radioFrontEnable.IsChecked = false;
                            _radioFrontDisable.IsChecked = true;

                            // Disableの場合、Camera_GUIDが存在しないので、変更不可にしておく。
                            _radioFrontEnable.IsEnabled = false;
                            _radioFrontDisable.IsEnabled = false;

                            fFrontNeedRestart = false;
                        }
                        else
                        {
                            _radioFrontEnable.IsChecked = false;
                            _radioFrontDisable.IsChecked = false;

                            // 不正なため、変更不可にしておく。
                            _radioFrontEnable.IsEnabled = false;
                            _radioFrontDisable.IsEnabled = false;

                            fFrontNeedRestart = false;
                        }
                    }
                }
                else if ((m_iBIOS_StatusCamera_Front == DEVICE_STATE_DISABLE) || (m_iBIOS_StatusCamera_Front == DEVICE_STATE_ENABLE))
                {
                    panel_CameraFront.Visibility = System.Windows.Visibility.Visible;
                    label_Camera_Front.Visibility = System.Windows.Visibility.Visible;
                    FontImageFront.Visibility = System.Windows.Visibility.Visible;
                    _radioFrontEnable.Visibility = System.Windows.Visibility.Visible;
                    _radioFrontDisable.Visibility = System.Windows.Visibility.Visible;

                    _radioFrontEnable.IsChecked = false;
                    _radioFrontDisable.IsChecked = true;
                    // Disableの場合、Camera_GUIDが存在しないので、変更不可にしておく。
                    _radioFrontEnable.IsEnabled = false;
                    _radioFrontDisable.IsEnabled = false;

                    fFrontNeedRestart = false;
                }
                else
                {
                    // No ID and no firmware camera: the row is collapsed.
                    panel_CameraFront.Visibility = System.Windows.Visibility.Collapsed;
                    label_Camera_Front.Visibility = System.Windows.Visibility.Hidden;
                    FontImageFront.Visibility = System.Windows.Visibility.Hidden;
                    _radioFrontEnable.Visibility = System.Windows.Visibility.Hidden;
                    _radioFrontDisable.Visibility = System.Windows.Visibility.Hidden;

                    fFrontNeedRestart = false;
                }
                // Cleared after each side so the flag is false between refreshes.
                m_fUpdateIndicateNow = false;
            }

            if (fRearChanged)
            {
                m_fUpdateIndicateNow = true;

                // Any extra rear camera status other than DEVICE_NOT_EXIST hides the rear row. The
                // remaining branches mirror the front side without an IR case.
                if (m_iStatusSpecialCamera_Rear != DEVICE_NOT_EXIST)
                {

                    panel_CameraRear.Visibility = System.Windows.Visibility.Collapsed;
                    label_Camera_Rear.Visibility = System.Windows.Visibility.Hidden;
                    FontImageRear.Visibility = System.Windows.Visibility.Hidden;
                    _radioRearEnable.Visibility = System.Windows.Visibility.Hidden;
                    _radioRearDisable.Visibility = System.Windows.Visibility.Hidden;

                    fRearNeedRestart = false;
                }
                else if (m_strCameraDevID_Rear != null)
                {
                    // 初めて設定するデバイス
                    // Getに失敗している場合
                    if (fRearChanged)
                    {

                        panel_CameraRear.Visibility = System.Windows.Visibility.Visible;
                        label_Camera_Rear.Visibility = System.Windows.Visibility.Visible;
                        FontImageRear.Visibility = System.Windows.Visibility.Visible;
                        _radioRearEnable.Visibility = System.Windows.Visibility.Visible;
                        _radioRearDisable.Visibility = System.Windows.Visibility.Visible;
                    }


                    if ((m_iStatusCamera_Rear == DEVICE_STATE_DISABLE) || (m_iStatusCamera_Rear == DEVICE_STATE_ENABLE))
                    {
                        if (m_iStatusCamera_Rear == DEVICE_STATE_DISABLE)
                        {
                            _radioRearEnable.IsChecked = false;
                            _radioRearDisable.IsChecked = true;
                        }
                        else  // ( m_iStatusCamera == DEVICE_STATE_ENABLE )
                        {
                            _radioRearEnable.IsChecked = true;
                            _radioRearDisable.IsChecked = false;
                        }
                        if (!fRearNeedRestart)
                        {
                            _radioRearEnable.IsEnabled = true;
                            _radioRearDisable.IsEnabled = true;
                        }
                        else
                        {
                            _radioRearEnable.IsEnabled = false;
                            _radioRearDisable.IsEnabled = false;
                        }
                    }
                    else  if (m_iStatusCamera_Rear == DEVICE_STATE_BUSY)
                    {
                        _radioRearEnable.IsChecked = true;
                        _radioRearDisable.IsChecked = false;
                    }
                    // 例外処理的な不定値
                    else
                    {
                        if (m_iBIOS_StatusCamera_Rear == DEVICE_STATE_DISABLE)
                        {
                            _radioRearEnable.IsChecked = false;
                            _radioRearDisable.IsChecked = true;
                            // Disableの場合、Camera_GUIDが存在しないので、変更不可にしておく。
                            _radioRearEnable.IsEnabled = false;
                            _radioRearDisable.IsEnabled = false;

                            fRearNeedRestart = false;
                        }
                        else
                        {
                            _radioRearEnable.IsChecked = false;
                            _radioRearDisable.IsChecked = false;
                            // 不正なため、変更不可にしておく。
                            _radioRearEnable.IsEnabled = false;
                            _radioRearDisable.IsEnabled = false;

                            fRearNeedRestart = false;
                        }
                    }
                }
                else if ((m_iBIOS_StatusCamera_Rear == DEVICE_STATE_DISABLE) || (m_iBIOS_StatusCamera_Rear == DEVICE_STATE_ENABLE))
                {
                    panel_CameraRear.Visibility = System.Windows.Visibility.Visible;
                    label_Camera_Rear.Visibility = System.Windows.Visibility.Visible;
                    FontImageRear.Visibility = System.Windows.Visibility.Visible;
                    _radioRearEnable.Visibility = System.Windows.Visibility.Visible;
                    _radioRearDisable.Visibility = System.Windows.Visibility.Visible;

                    _radioRearEnable.IsChecked = false;
                    _radioRearDisable.IsChecked = true;
                    // Disableの場合、Camera_GUIDが存在しないので、変更不可にしておく。
                    _radioRearEnable.IsEnabled = false;
                    _radioRearDisable.IsEnabled = false;

                    fRearNeedRestart = false;
                }
                else
                {
                    panel_CameraRear.Visibility = System.Windows.Visibility.Collapsed;
                    label_Camera_Rear.Visibility = System.Windows.Visibility.Hidden;
                    FontImageRear.Visibility = System.Windows.Visibility.Hidden;
                    _radioRearEnable.Visibility = System.Windows.Visibility.Hidden;
                    _radioRearDisable.Visibility = System.Windows.Visibility.Hidden;

                    fRearNeedRestart = false;
                }
                m_fUpdateIndicateNow = false;
            }

            if (fInit == false)
            {
                // On a redrawn side, branches that hide or lock the row have cleared its restart
                // flag. On an unchanged side, the flag from the status read is used as is.
                if (fFrontNeedRestart || fRearNeedRestart)
                {
                    m_fUpdateIndicateNow = true;
                    MessageBox.Show(m_strMessage_Need_Restart, m_strTitle, MessageBoxButton.OK);
                }
            }
            m_fUpdateIndicateNow = false;
        }

        private void _DummyBtnClicked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Raises the setting-changed event first. Unless the change came from code or the IR front
        /// is suppressed, it asks DevCtrlSet to enable the front camera, waits
        /// m_iCheckStatusWait_Front ms and reads the status back. Only a confirmed enable updates
        /// m_iStatusCamera_Front; a restart locks both radios, a disable reverts them, and anything
        /// else clears both.
        /// </summary>
        private void _radioFrontEnable_Checked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }

            if (m_fUpdateIndicateNow == true)
            {
                return;
            }
            if (m_iStatusIRCamera_Front == 2)
            {
                return;
            }

            if (m_strCameraDevID_Front != null)
            {
                string strOption;
                strOption = TARGET_EXE_COMMAND_ENABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Front;

                Execute_And_Wait_TARGET_APP(strOption, true);

                // Blocks the UI thread for the configured wait before the status is read again.
                Thread.Sleep(m_iCheckStatusWait_Front);
                int iToBeStatus;
                bool fNeedRestart = false;

                iToBeStatus = GetCameraDeviceStatus_Front(false, ref fNeedRestart);
                // With a restart pending, both radios are cleared and locked, and
                // m_iStatusCamera_Front keeps its old value.
                if (fNeedRestart)
                {
                    m_fUpdateIndicateNow = true;
                    _radioFrontEnable.IsChecked = false;
                    _radioFrontDisable.IsChecked = false;
                    _radioFrontEnable.IsEnabled = false;
                    _radioFrontDisable.IsEnabled = false;
                    MessageBox.Show(m_strMessage_Restart, m_strTitle, MessageBoxButton.OK);
                    m_fUpdateIndicateNow = false;
                    return;
                }
                if (iToBeStatus == DEVICE_STATE_ENABLE)
                {
                    m_iStatusCamera_Front = iToBeStatus;
                    return;
                }
                if (iToBeStatus == DEVICE_STATE_DISABLE)
                {
                    m_fUpdateIndicateNow = true;
                    _radioFrontEnable.IsChecked = false;
                    _radioFrontDisable.IsChecked = true;
                    m_fUpdateIndicateNow = false;
                    return;
                }
                // For an unknown result, neither radio stays checked.
                m_fUpdateIndicateNow = true;
                _radioFrontEnable.IsChecked = false;
                _radioFrontDisable.IsChecked = false;
                m_fUpdateIndicateNow = false;

            }
        }

        /// <summary>
        /// Unlike enabling, disabling first checks the busy-aware status. A camera in use is put
        /// back to Enable with a message and is never sent the disable command.
        /// </summary>
        private void _radioFrontDisable_Checked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }

            if (m_fUpdateIndicateNow == true)
            {
                return;
            }
            if (m_iStatusIRCamera_Front == 2)
            {
                return;
            }

            int iToBeStatus;
            bool fNeedRestart = false;

            // Also runs with a null ID; the status reader then returns DEVICE_NOT_EXIST, which
            // passes this check.
            iToBeStatus = GetCameraDeviceStatus_Front(true, ref fNeedRestart);
            if (iToBeStatus == DEVICE_STATE_BUSY)
            {
                m_fUpdateIndicateNow = true;
                _radioFrontEnable.IsChecked = true;
                _radioFrontDisable.IsChecked = false;
                m_fUpdateIndicateNow = false;
                MessageBox.Show(m_strMessage_Camera_Device_Busy, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                return;
            }
            if (m_strCameraDevID_Front != null)
            {
                string strOption;
                strOption = TARGET_EXE_COMMAND_DISABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Front;

                Execute_And_Wait_TARGET_APP(strOption, true);

                Thread.Sleep(m_iCheckStatusWait_Front);
                iToBeStatus = GetCameraDeviceStatus_Front(false, ref fNeedRestart);
                if (fNeedRestart)
                {
                    m_fUpdateIndicateNow = true;
                    _radioFrontEnable.IsChecked = false;
                    _radioFrontDisable.IsChecked = false;
                    _radioFrontEnable.IsEnabled = false;
                    _radioFrontDisable.IsEnabled = false;
                    MessageBox.Show(m_strMessage_Restart, m_strTitle, MessageBoxButton.OK);
                    m_fUpdateIndicateNow = false;
                    return;
                }
                if (iToBeStatus == DEVICE_STATE_DISABLE)
                {
                    m_iStatusCamera_Front = iToBeStatus;
                    return;
                }

                // The device is still enabled, so the radios are put back to Enable.
                if (iToBeStatus == DEVICE_STATE_ENABLE)
                {
                    m_fUpdateIndicateNow = true;
                    _radioFrontEnable.IsChecked = true;
                    _radioFrontDisable.IsChecked = false;
                    m_fUpdateIndicateNow = false;
                    return;
                }
                m_fUpdateIndicateNow = true;
                _radioFrontEnable.IsChecked = false;
                _radioFrontDisable.IsChecked = false;
                m_fUpdateIndicateNow = false;

            }
        }

        /// <summary>
        /// Rear counterpart of the front enable handler, without the IR check. A rear ID cleared
        /// for an extra rear camera makes it do nothing beyond raising the event.
        /// </summary>
        private void _radioRearEnable_Checked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }

            if (m_fUpdateIndicateNow == true)
            {
                return;
            }

            if (m_strCameraDevID_Rear != null)
            {
                string strOption;
                int iToBeStatus;
                bool fNeedRestart = false;

                strOption = TARGET_EXE_COMMAND_ENABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Rear;


                Execute_And_Wait_TARGET_APP(strOption, true);

                Thread.Sleep(m_iCheckStatusWait_Rear);
                iToBeStatus = GetCameraDeviceStatus_Rear(false, ref fNeedRestart);
                if (fNeedRestart)
                {
                    m_fUpdateIndicateNow = true;
                    _radioRearEnable.IsChecked = false;
                    _radioRearDisable.IsChecked = false;
                    _radioRearEnable.IsEnabled = false;
                    _radioRearDisable.IsEnabled = false;
                    MessageBox.Show(m_strMessage_Restart, m_strTitle, MessageBoxButton.OK);
                    m_fUpdateIndicateNow = false;
                    return;
                }
                if (iToBeStatus == DEVICE_STATE_ENABLE)
                {
                    m_iStatusCamera_Rear = iToBeStatus;
                    return;
                }
                if (iToBeStatus == DEVICE_STATE_DISABLE)
                {
                    m_fUpdateIndicateNow = true;
                    _radioRearEnable.IsChecked = false;
                    _radioRearDisable.IsChecked = true;
                    m_fUpdateIndicateNow = false;
                    return;
                }
                m_fUpdateIndicateNow = true;
                _radioRearEnable.IsChecked = false;
                _radioRearDisable.IsChecked = false;
                m_fUpdateIndicateNow = false;

            }

        }

        /// <summary>
        /// Rear counterpart of the front disable handler, including the busy check before the
        /// disable command.
        /// </summary>
        private void _radioRearDisable_Checked(object sender, RoutedEventArgs e)
        {
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(this, e);
            }

            if (m_fUpdateIndicateNow == true)
            {
                return;
            }

            int iToBeStatus;
            bool fNeedRestart = false;

            iToBeStatus = GetCameraDeviceStatus_Rear(true, ref fNeedRestart);
            if (iToBeStatus == DEVICE_STATE_BUSY)
            {
                // 中断したので 「Enable」を有効に　m_strCameraDevID
                m_fUpdateIndicateNow = true;
                _radioRearEnable.IsChecked = true;
                _radioRearDisable.IsChecked = false;
                m_fUpdateIndicateNow = false;
                MessageBox.Show(m_strMessage_Camera_Device_Busy, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
                return;
            }

            if (m_strCameraDevID_Rear != null)
            {
                string strOption;
                strOption = TARGET_EXE_COMMAND_DISABLE + TARGET_EXE_PARAM_TARGET + m_strCameraDevID_Rear;

                Execute_And_Wait_TARGET_APP(strOption, true);


                Thread.Sleep(m_iCheckStatusWait_Rear);
                iToBeStatus = GetCameraDeviceStatus_Rear(false, ref fNeedRestart);
                if (fNeedRestart)
                {
                    m_fUpdateIndicateNow = true;
                    _radioRearEnable.IsChecked = false;
                    _radioRearDisable.IsChecked = false;
                    _radioRearEnable.IsEnabled = false;
                    _radioRearDisable.IsEnabled = false;
                    MessageBox.Show(m_strMessage_Restart, m_strTitle, MessageBoxButton.OK);
                    m_fUpdateIndicateNow = false;
                    return;
                }
                if (iToBeStatus == DEVICE_STATE_DISABLE)
                {
                    m_iStatusCamera_Rear = iToBeStatus;
                    return;
                }
                if (iToBeStatus == DEVICE_STATE_ENABLE)
                {
                    //Enableに戻しておく
                    m_fUpdateIndicateNow = true;
                    _radioRearEnable.IsChecked = true;
                    _radioRearDisable.IsChecked = false;
                    m_fUpdateIndicateNow = false;
                    return;
                }
                m_fUpdateIndicateNow = true;
                _radioRearEnable.IsChecked = false;
                _radioRearDisable.IsChecked = false;
                m_fUpdateIndicateNow = false;

            }
        }

        /// <summary>
        /// Always returns false and does not read targetResource.
        /// </summary>
        public bool ImportSettings(Object targetResource)
        {
            return false;
        }

        /// <summary>
        /// Always returns false and does not read targetResource.
        /// </summary>
        public bool ExportSettings(Object targetResource)
        {
            return false;
        }

        /// <summary>
        /// Returns a small shield BitmapSource, or null. cbSize is set before the call, and a zero
        /// hIcon returns null at once. The handle is wrapped only to pass it to
        /// CreateBitmapSourceFromHIcon; DestroyIcon in the finally block releases it on success and
        /// on failure.
        /// </summary>
        private static BitmapSource MakeShiledIcon()
        {
            BitmapSource bitmap = null;

            // Get System information.
            NativeMethod.SHSTOCKICONINFO sii = new NativeMethod.SHSTOCKICONINFO();
            sii.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(sii);

            // Get the appropriate icon.
            NativeMethod.SHGetStockIconInfo(NativeMethod.SIID_SHIELD, NativeMethod.SHGSI_ICON | NativeMethod.SHGSI_SMALLICON, ref sii);

            // Create the System.Drawing.Icon from the hIcon returned.
            if (sii.hIcon != System.IntPtr.Zero)
            {
                // Icon.FromHandle does not take ownership of the handle, so disposing the wrapper
                // leaves the native icon to DestroyIcon below.
                using (System.Drawing.Icon ic = System.Drawing.Icon.FromHandle(sii.hIcon))
                {
                    try
                    {
                        bitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                          ic.Handle,
                          System.Windows.Int32Rect.Empty,
                          System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }
                    catch (System.Exception)
                    {
                        // The finally block still runs before this null is returned.
                        return null;
                    }
                    finally
                    {
                        DestroyIcon(ic.Handle);
                    }
                }
            }
            else
            {
                return null;
            }

            return bitmap;
        }
    }
}
