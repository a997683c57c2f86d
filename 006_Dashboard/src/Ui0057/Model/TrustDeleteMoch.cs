/*
 * Test double whose install answer comes from the mock config file.
 */
namespace Ui0057.Model
{
    class TrustDeleteMoch : ITrustDelete
    {
        public bool IsInstalled()
        {
            return MochData.LoadBool("TrustDelete_IsInstalled", false);
        }
    }
}
