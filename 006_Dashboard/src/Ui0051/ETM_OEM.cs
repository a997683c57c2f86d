/*
 * Operating modes of the ETM policy (command 4): the value sent and read back, and the bit
 * (1 << value) of the supported-mode mask that command 3 returns.
 */
namespace Ui0051
{
    public enum ETM_OEM
    {
        MODE_STANDARD = 0,
        MODE_HIGH = 2,
        MODE_LOW = 5,
    }
}
