/*
 * Selects current or default settings; the values are explicitly 0 and 1.
 */
namespace Ui1000
{
    internal enum SETTINGS_TYPE
    {
        CURRENT = 0x0,
        DEFAULT = 0x1
    }
}
