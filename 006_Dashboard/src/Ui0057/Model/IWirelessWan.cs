/*
 * One bool model check for the wireless WAN hardware.
 */
namespace Ui0057.Model
{
    internal interface IWirelessWan
    {
        bool IsSierraATeSIMModel();
    }
}
