/*
 * Extends the 1.0 contract with a get/set pair for look-away power saving.
 */
using System.Threading.Tasks;

namespace Lorvolin.Cst.CstGatewaySdk_Interface
{
    public interface ISdkV1_1 : ISdkV1_0
    {
        Task<LookAwayPowerSavingSetting> GetLookAwayPowerSavingAsync();
        Task SetLookAwayPowerSavingAsync(LookAwayPowerSavingSetting setting);
    }
}
