/*
 * Battery info status codes; zero means success, and nonzero values name the failure.
 */
namespace Dashboard.UiItem.Ui0062.BatteryInfo
{
    internal enum ReturnCode
    {
        Success = 0,
        GeneralError = 1,
        InvalidSlotId = 2,
        DisConnected = 3
    }
}
