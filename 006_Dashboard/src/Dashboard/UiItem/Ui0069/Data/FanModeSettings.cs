/*
 * Fan modes with explicit, non-contiguous values; None is -1, not the zero default.
 */
namespace Dashboard.UiItem.Ui0069.Data
{
    public enum FanModeSettings
    {
        None = -1,
        Standard = 0,
        Cool = 2,
        Quiet = 5,
    }
}
