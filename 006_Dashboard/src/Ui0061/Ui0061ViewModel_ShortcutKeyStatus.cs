/*
 * Holds the state of a keystroke-shortcut editor and converts it to and from a '+'-joined string
 * of two-digit hexadecimal virtual-key codes. Four reactive flags hold the modifier check boxes,
 * and SelectedKeystrokeOption chooses between a captured key and a fixed Tab code. The private
 * _keyCode keeps the captured key's hex code, while EmulatedText holds its readable label.
 * UpdatePropertyValues parses a stored string into this state, SetEmulatedKey records a captured
 * key, and GetEmulatedKeyString rebuilds the string from the state. ConvertKeyCode turns a WPF Key
 * into the hex form that SetEmulatedKey expects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Dashboard.UiItem.Ui0061.Data;
using MvvmCommon;

namespace Ui0061
{
    public class Ui0061ViewModel_ShortcutKeyStatus
    {
        public ReactiveProperty<bool> IsWinChecked { get; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);
        public ReactiveProperty<bool> IsCtrlChecked { get; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);
        public ReactiveProperty<bool> IsAltChecked { get; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);
        public ReactiveProperty<bool> IsShiftChecked { get; } = new ReactiveProperty<bool>(false, DispatchType.CalledThread);
        public ReactiveProperty<string> EmulatedText { get; } = new ReactiveProperty<string>(null, DispatchType.CalledThread);
        /// <summary>
        /// The editor starts on CaptureKey, so a fresh one builds its string from _keyCode rather
        /// than from the fixed Tab code.
        /// </summary>
        public ReactiveProperty<KeystrokeOption> SelectedKeystrokeOption { get; } = new ReactiveProperty<KeystrokeOption>(KeystrokeOption.CaptureKey, DispatchType.CalledThread);
        /// <summary>
        /// Raw hex code of the captured key as passed to SetEmulatedKey. When it is null or empty,
        /// GetEmulatedKeyString adds no main key.
        /// </summary>
        private string _keyCode = null;

        // Constants
        public static readonly string KeystrokeShortcutsActionName = "Keystroke Shortcuts";
        /// <summary>
        /// Modifier and Tab codes use the same two-digit uppercase hex form that ConvertKeyCode
        /// produces, so stored strings can be compared and split token by token.
        /// </summary>
        private static readonly string WinKey = "5B";
        private static readonly string CtrlKey = "A2";
        private static readonly string AltKey = "A4";
        private static readonly string ShiftKey = "A0";
        private static readonly string TabKey = "09";
        /// <summary>
        /// Separator between codes. UpdatePropertyValues splits on its single character.
        /// </summary>
        private static readonly string Plus = "+";

        /// <summary>
        /// Called in two scenario : (1) Capture a key in edit-text . 
        /// (2)Open the setting dialog and load existing value.
        /// </summary>
        /// <param name="str"></param>
        public void SetEmulatedKey(string str)
        {
            // The raw code is kept for GetEmulatedKeyString, and FormatStr derives the display
            // label from it. Null or empty clears both.
            _keyCode = str;
            FormatStr(str);
        }

        /// <summary>
        /// Sets the keystroke option.
        /// </summary>
        /// <param name="keystrokeOption">The keystroke option.</param>
        public void SetKeystrokeOption(KeystrokeOption keystrokeOption)
        {
            // Changing the option leaves _keyCode alone, so a captured key comes back if
            // CaptureKey is selected again.
            this.SelectedKeystrokeOption.Value = keystrokeOption;
        }

        /// <summary>
        /// Retrieve emulated key combination.
        /// - If user has checked 'Capture Keystrokes', retrieve value from _keyCode.
        /// - If user has checked 'Tab Key', retrieve fixed value.
        /// </summary>
        /// <returns>The combination shortcut formatted with '+' separators; an empty string is possible.</returns>
        public string GetEmulatedKeyString()
        {
            // The order is fixed as Win, Ctrl, Alt, Shift, then the main key. For example, Ctrl
            // and Shift checked with _keyCode "41" under CaptureKey gives "A2+A0+41".
            List<string> formattedCombination = new List<string>();

            if (this.IsWinChecked.Value)
            {
                formattedCombination.Add(WinKey);
            }

            if (this.IsCtrlChecked.Value)
            {
                formattedCombination.Add(CtrlKey);
            }

            if (this.IsAltChecked.Value)
            {
                formattedCombination.Add(AltKey);
            }

            if (this.IsShiftChecked.Value)
            {
                formattedCombination.Add(ShiftKey);
            }

            // An option other than CaptureKey or TabKey adds no main key, which leaves only the
            // modifiers.
            switch (this.SelectedKeystrokeOption.Value)
            {
                case KeystrokeOption.CaptureKey: // user want to set any keys
                    if (!string.IsNullOrEmpty(_keyCode))
                    {
                        formattedCombination.Add(_keyCode);
                    }
                    break;
                case KeystrokeOption.TabKey: // user want to set only tab key
                    formattedCombination.Add(TabKey);   // Tab
                    break;
                default:
                    break;
            }

            // With nothing checked and no key captured the list is empty, and Join returns an
            // empty string.
            return string.Join(Plus, formattedCombination);
        }

        /// <summary>
        /// Update  view model given combined key arguments .
        /// </summary>
        /// <param name="args"> Combined key ere joined with '+'</param>
        public void UpdatePropertyValues(string args)
        {
            // parse and check if the property contains win/shift/ctrl/alt
            this.IsWinChecked.Value = args.Contains(WinKey);
            // Each flag is a substring test on the whole string, so args must not be null. For
            // "A2+A0+41", Ctrl and Shift become true while Win and Alt become false.
            this.IsCtrlChecked.Value = args.Contains(CtrlKey);
            this.IsAltChecked.Value = args.Contains(AltKey);
            this.IsShiftChecked.Value = args.Contains(ShiftKey);

            // Check the key is tab key or capture key.
            if (args.Contains(TabKey)) // Tab key
            {
                // set tab key without clearing the modifiers
                this.SelectedKeystrokeOption.Value = KeystrokeOption.TabKey;
                // Tab mode carries no captured key, so both _keyCode and EmulatedText are cleared.
                this.ClearEmulatedText();
            }
            else // Capture Key
            {
                // The captured key is not cleared here; it is replaced only when the loop below
                // finds a token outside the five constants. If several such tokens appear, the
                // last one wins. An empty args splits into one empty token, which sets _keyCode
                // and EmulatedText to empty.
                this.SelectedKeystrokeOption.Value = KeystrokeOption.CaptureKey;
            }

            // Iterate through each combination .
            foreach (var code in args.Split(Convert.ToChar(Plus)))
            {
                // if not in the list of predefined modifier keys 
                if (code != WinKey && code != CtrlKey && code != AltKey && code != ShiftKey && code != TabKey)
                {
                    // convert to readable string
                    this.SetEmulatedKey(code);
                }
            }
        }

        /// <summary>
        /// Clear emulated text
        /// </summary>
        public void ClearEmulatedText()
        {
            // Setting EmulatedText first and then calling SetEmulatedKey(null) leaves both the
            // label and _keyCode null.
            this.EmulatedText.Value = null;
            this.SetEmulatedKey(null);
        }

        /// <summary>
        /// Converts key code.
        /// </summary>
        /// <param name="key">The value of key to convert.</param>
        /// <returns>Formatted virtual key in hexadecimal string.</returns>
        public string ConvertKeyCode(Key key)
        {
            // Unsupported keys give null. A supported key becomes its virtual-key number in
            // two-digit uppercase hex, e.g. 9 becomes "09" and 162 becomes "A2", matching the
            // constants above.
            if (KeyConbination.IsSupportrd(key))
            {
                return KeyInterop.VirtualKeyFromKey(key).ToString("X2");
            }

            return null;
        }

        /// <summary>
        /// Formats a value in IsCaptureModeEnable = true case
        /// </summary>
        /// <param name="str">value for command line or edit-text</param>
        private void FormatStr(string str)
        {
            // Null or empty is copied straight through, so clearing the key also clears the label.
            if (string.IsNullOrEmpty(str))
            {
                this.EmulatedText.Value = str;
                return;
            }

            // The stored code is parsed as base 16, e.g. "41" gives 65. A string that is not hex
            // makes Convert.ToInt32 throw a FormatException.
            int VirtulKeyCode = Convert.ToInt32(str, 16);
            Key key = KeyInterop.KeyFromVirtualKey(VirtulKeyCode);
            // Keys with a named label get it from CheckKeyValue, and every other key falls through
            // to the character lookup below.
            string emulatedStr = CheckKeyValue(key);

            // Format string
            if (string.IsNullOrEmpty(emulatedStr))
            {
                // Map type 2 of MapVirtualKey returns the key's character value, which is cast to
                // char and used as the label.
                emulatedStr = ((char)(NativeMethods.MapVirtualKey(VirtulKeyCode, 2))).ToString();
            }

            this.EmulatedText.Value = emulatedStr;
        }

        /// <summary>
        /// Checks the key value.
        /// </summary>
        /// <param name="key">value virtual key.</param>
        /// <returns>Formatted virtual key in string.</returns>
        private string CheckKeyValue(Key key)
        {
            // Keys rejected by KeyConbination.IsSupportrd get no label here, which sends FormatStr
            // to the character lookup.
            if (!KeyConbination.IsSupportrd(key))
            {
                return null;
            }

            // Only the keys listed here have fixed labels; letters, digits and every other key
            // reach the final return null.
            switch (key)
            {
                case Key.Cancel:
                    return SpecialKey_Break;
                case Key.Back:
                    return SpecialKey_BackSpace;
                case Key.Return:
                    return SpecialKey_Enter;
                case Key.Pause:
                    return SpecialKey_Pause;
                case Key.Capital:
                    return SpecialKey_CapsLock;
                case Key.Escape:
                    return SpecialKey_Esc;
                case Key.Space:
                    return SpecialKey_Space;
                case Key.Prior:
                    return SpecialKey_PageUp;
                case Key.Next:
                    return SpecialKey_PageDown;
                case Key.End:
                    return SpecialKey_End;
                case Key.Home:
                    return SpecialKey_Home;
                case Key.Left:
                    return SpecialKey_Left;
                case Key.Up:
                    return SpecialKey_Up;
                case Key.Right:
                    return SpecialKey_Right;
                case Key.Down:
                    return SpecialKey_Down;
                case Key.Snapshot:
                    return SpecialKey_PrtSc;
                case Key.Insert:
                    return SpecialKey_Insert;
                case Key.Delete:
                    return SpecialKey_Delete;
                case Key.Apps:
                    return SpecialKey_Application;
                case Key.NumPad0:
                    return SpecialKey_Num0;
                case Key.NumPad1:
                    return SpecialKey_Num1;
                case Key.NumPad2:
                    return SpecialKey_Num2;
                case Key.NumPad3:
                    return SpecialKey_Num3;
                case Key.NumPad4:
                    return SpecialKey_Num4;
                case Key.NumPad5:
                    return SpecialKey_Num5;
                case Key.NumPad6:
                    return SpecialKey_Num6;
                case Key.NumPad7:
                    return SpecialKey_Num7;
                case Key.NumPad8:
                    return SpecialKey_Num8;
                case Key.NumPad9:
                    return SpecialKey_Num9;
                case Key.Multiply:
                    return SpecialKey_NumAsterisk;
                case Key.Add:
                    return SpecialKey_NumPlus;
                case Key.Subtract:
                    return SpecialKey_NumMinus;
                case Key.Decimal:
                    return SpecialKey_NumDel;
                case Key.Divide:
                    return SpecialKey_NumSlash;
                case Key.F1:
                    return SpecialKey_F1;
                case Key.F2:
                    return SpecialKey_F2;
                case Key.F3:
                    return SpecialKey_F3;
                case Key.F4:
                    return SpecialKey_F4;
                case Key.F5:
                    return SpecialKey_F5;
                case Key.F6:
                    return SpecialKey_F6;
                case Key.F7:
                    return SpecialKey_F7;
                case Key.F8:
                    return SpecialKey_F8;
                case Key.F9:
                    return SpecialKey_F9;
                case Key.F10:
                    return SpecialKey_F10;
                case Key.F11:
                    return SpecialKey_F11;
                case Key.F12:
                    return SpecialKey_F12;
                case Key.NumLock:
                    return SpecialKey_NumLock;
                case Key.Scroll:
                    return SpecialKey_ScrLk;
                case Key.VolumeMute:
                    return SpecialKey_VolumeMute;
                case Key.VolumeDown:
                    return SpecialKey_VolumeDown;
                case Key.VolumeUp:
                    return SpecialKey_VolumeUp;
                default:
                    break;
            }

            return null;
        }


        /// <summary>
        /// P/Invoke declaration of the ANSI MapVirtualKeyA entry point in user32, used by
        /// FormatStr.
        /// </summary>
        internal static class NativeMethods
        {
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MapVirtualKeyA")]
            internal static extern int MapVirtualKey(int wCode, int wMapType);
        }

        /// <summary>
        /// Display labels for EmulatedText, picked by CheckKeyValue.
        /// </summary>
        private static readonly string SpecialKey_BackSpace = "Backspace";
        private static readonly string SpecialKey_CapsLock = "CapsLock";
        private static readonly string SpecialKey_Space = "Space";
        private static readonly string SpecialKey_Insert = "Insert";
        private static readonly string SpecialKey_Delete = "Delete";
        private static readonly string SpecialKey_Left = "Left";
        private static readonly string SpecialKey_Home = "Home";
        private static readonly string SpecialKey_End = "End";
        private static readonly string SpecialKey_Up = "Up";
        private static readonly string SpecialKey_Down = "Down";
        private static readonly string SpecialKey_PageUp = "PageUp";
        private static readonly string SpecialKey_PageDown = "PageDown";
        private static readonly string SpecialKey_Right = "Right";
        private static readonly string SpecialKey_NumLock = "NumLock";
        private static readonly string SpecialKey_Num7 = "Num7";
        private static readonly string SpecialKey_Num4 = "Num4";
        private static readonly string SpecialKey_Num1 = "Num1";
        private static readonly string SpecialKey_NumSlash = "Num/";
        private static readonly string SpecialKey_Num8 = "Num8";
        private static readonly string SpecialKey_Num5 = "Num5";
        private static readonly string SpecialKey_Num2 = "Num2";
        private static readonly string SpecialKey_Num0 = "Num0";
        private static readonly string SpecialKey_NumAsterisk = "Num*";
        private static readonly string SpecialKey_Num9 = "Num9";
        private static readonly string SpecialKey_Num6 = "Num6";
        private static readonly string SpecialKey_Num3 = "Num3";
        private static readonly string SpecialKey_NumDel = "NumDel";
        private static readonly string SpecialKey_NumMinus = "Num-";
        private static readonly string SpecialKey_NumPlus = "Num+";
        private static readonly string SpecialKey_Enter = "Enter";
        private static readonly string SpecialKey_Esc = "Esc";
        private static readonly string SpecialKey_F1 = "F1";
        private static readonly string SpecialKey_F2 = "F2";
        private static readonly string SpecialKey_F3 = "F3";
        private static readonly string SpecialKey_F4 = "F4";
        private static readonly string SpecialKey_F5 = "F5";
        private static readonly string SpecialKey_F6 = "F6";
        private static readonly string SpecialKey_F7 = "F7";
        private static readonly string SpecialKey_F8 = "F8";
        private static readonly string SpecialKey_F9 = "F9";
        private static readonly string SpecialKey_F10 = "F10";
        private static readonly string SpecialKey_F11 = "F11";
        private static readonly string SpecialKey_F12 = "F12";
        private static readonly string SpecialKey_PrtSc = "PrtSc";
        private static readonly string SpecialKey_ScrLk = "ScrLk";
        private static readonly string SpecialKey_Pause = "Pause";
        private static readonly string SpecialKey_Break = "Break";
        private static readonly string SpecialKey_Application = "Application";
        private static readonly string SpecialKey_VolumeMute = "VolumeMute";
        private static readonly string SpecialKey_VolumeDown = "VolumeDown";
        private static readonly string SpecialKey_VolumeUp = "VolumeUp";
    }
}
