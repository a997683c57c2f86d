/*
 * Test double answering the model check from a boolean mock config entry.
 */
namespace Ui0057.Model
{
    class WirelessWanMoch : IWirelessWan
    {
        public bool IsSierraATeSIMModel()
        {
            return MochData.LoadBool("WirelessWan_IsLV9ESimModel", false);
        }
    }
}
