/*
 * Decides whether a WPF key can be captured as a keystroke shortcut. Digits, letters, numpad keys,
 * F1–F12 and OEM keys are accepted by contiguous enum ranges, and a fixed list adds the remaining
 * special keys.
 */
using System.Linq;
using System.Windows.Input;

namespace Ui0061
{
    /// <summary>
    /// Keystroke Shortcuts で取り込めるキー (修飾キーと Tab は別指定)
    /// </summary>
    public static class KeyConbination
    {
        /// <summary>
        /// These keys fall outside the contiguous ranges but are still accepted; Contains does a
        /// linear search.
        /// </summary>
        private static readonly Key[] SpecialKeys =
        {
            Key.Cancel, Key.Back, Key.Return, Key.Pause, Key.Capital, Key.Escape, Key.Space, Key.Prior, Key.Next,
            Key.End, Key.Home, Key.Left, Key.Up, Key.Right, Key.Down, Key.Snapshot, Key.Insert, Key.Delete, Key.Apps,
            Key.NumLock, Key.Scroll, Key.VolumeMute, Key.VolumeDown, Key.VolumeUp,
        };

        public static bool IsSupportrd(Key key)
        {
            return (key >= Key.D0 && key <= Key.D9)
                || (key >= Key.A && key <= Key.Z)
                || (key >= Key.NumPad0 && key <= Key.Divide)
                || (key >= Key.F1 && key <= Key.F12)
                || (key >= Key.Oem1 && key <= Key.Oem102)
                || SpecialKeys.Contains(key);
        }
    }
}
