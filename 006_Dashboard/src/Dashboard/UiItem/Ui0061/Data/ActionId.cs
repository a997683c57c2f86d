/*
 * Numeric action codes that a programmable button or key can be assigned. Every member sets its
 * value explicitly, so reordering the declarations cannot renumber any of them. NoAction is 0,
 * which is also default(ActionId), so an uninitialised field reads as no action. The real actions
 * run without a gap from 1 to 21; Max (22) stands one past them for "no action found".
 */
namespace Dashboard.UiItem.Ui0061.Data
{
    /// <summary>
    /// Action ID
    /// </summary>
    /// <remarks>
    /// ActionId in GMEV_00005#B2_[Sw165_Prog_Button_CustomizationTool]_I/F定義書_v1.1.pdf
    /// </remarks>
    public enum ActionId
    {
        /// <summary>
        /// No action
        /// </summary>
        NoAction = 0,

        /// <summary>
        /// Execute Program
        /// </summary>
        ExecuteProgram = 1,

        /// <summary>
        /// Display OFF
        /// </summary>
        DisplayOff = 2,

        /// <summary>
        /// Edit Day/Night
        /// </summary>
        EditDayNightMode = 3,

        /// <summary>
        /// Edit BacklitKeyboardColor
        /// </summary>
        EditBacklitKeyboardColor = 4,

        /// <summary>
        /// Execute Camera
        /// </summary>
        ExecuteCamera = 5,

        /// <summary>
        /// Execute PC Settings
        /// </summary>
        ExecutePCSettings = 6,

        /// <summary>
        /// Read Barcode
        /// </summary>
        ReadBarcode = 7,

        /// <summary>
        /// Concealed Mode
        /// </summary>
        ConcealedMode = 8,

        /// <summary>
        /// Airplane Mode
        /// </summary>
        AirplaneMode = 9,

        /// <summary>
        /// Touchscreen On/Off
        /// </summary>
        TouchscreenOnOff = 10,

        /// <summary>
        /// Send a CtrlAltDel Keystroke to Login Screen
        /// </summary>
        CtrlAltDel = 11,

        /// <summary>
        /// Bluetooth On/Off
        /// </summary>
        BluetoothOnOff = 12,

        /// <summary>
        /// WirelessLAN On/Off
        /// </summary>
        WirelessLANOnOff = 13,

        /// <summary>
        /// WirelessWAN On/Off
        /// </summary>
        WirelessWANOnOff = 14,

        /// <summary>
        /// Microphone On/Off
        /// </summary>
        MicrophoneOnOff = 15,

        /// <summary>
        /// KeyboardOnScreen On/Off
        /// </summary>
        KeyboardOnScreenOnOff = 16,

        /// <summary>
        /// Keystroke Shortcuts
        /// </summary>
        KeystrokeShortcuts = 17,

        /// <summary>
        /// Project Screen
        /// </summary>
        ProjectScreen = 18,

        /// <summary>
        /// Rotate Display
        /// </summary>
        RotateDisplay = 19,

        /// <summary>
        /// Touchscreen Mode
        /// </summary>
        TouchscreenMode = 20,

        ///<summary>
        /// Programmable Buttons/Keys
        ///</summary>
        ProgrammableButtonsKeys = 21,

        /// <summary>
        /// 実アクションの次の値 (該当アクション無し)
        /// </summary>
        Max = 22,

        /// <summary>
        /// Unknown stands apart at 99, leaving 23 to 98 unassigned. C# lets any int cast to
        /// ActionId even when no member matches, so a cast value may be none of these members.
        /// </summary>
        Unknown = 99,
    }
}
