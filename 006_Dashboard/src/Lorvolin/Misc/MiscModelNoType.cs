/*
 * Selects which identifier to read, from MODEL_NO_ID at 0 to MODEL_NO_MAX at 7.
 */
namespace Lorvolin.Misc
{
    public enum MiscModelNoType
    {
        MODEL_NO_ID = 0,
        MODEL_NO_MODEL,
        MODEL_NO_SERIAL,
        MODEL_NO_BIOSVERSION,
        MODEL_NO_EXBIOS,
        MODEL_NO_WWAN_ID,
        MODEL_NO_CONFIGURATION_ID,
        MODEL_NO_MAX,
    }
}
