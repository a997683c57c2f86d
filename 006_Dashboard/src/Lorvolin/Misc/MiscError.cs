/*
 * Status codes for Misc calls. MISC_SUCCESS is 0, and the rest count up to MISC_ERROR_MAX at 12.
 */
namespace Lorvolin.Misc
{
    public enum MiscError
    {
        MISC_SUCCESS = 0,
        MISC_NOT_CALLED,
        MISC_UNKNOWN,
        MISC_INVALID_PARAMETER,
        MISC_INVALID_HANDLE,
        MISC_NO_MEMORY,
        MISC_DRIVER_NOT_FOUND,
        MISC_AUTHENTICATION_REQUIRED,
        MISC_NOT_OPENED,
        MISC_MORE_DATA,
        MISC_UNSUPPORTED,
        MISC_CREATE_FAILED,
        MISC_ERROR_MAX,
        /// <summary>
        /// MISC_0021 stands apart at 0xFFFF, outside the run from 0 to 12.
        /// </summary>
        MISC_0021 = 0xFFFF,
    }
}
