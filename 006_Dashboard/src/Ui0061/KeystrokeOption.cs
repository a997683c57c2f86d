/*
 * Keystroke option choices; CaptureKey is 0 and therefore the default.
 */
#region using句

using System.Windows;

#endregion
namespace Ui0061
{
    public enum KeystrokeOption
    {
        CaptureKey,
        TabKey,
    }
}
