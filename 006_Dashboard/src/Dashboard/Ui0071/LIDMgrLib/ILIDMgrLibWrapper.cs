/*
 * Interface over the lid display-off library, where every method returns bool. It has paired
 * initialize and finalize calls. The display-off mode, ambient-light level and LCD-off time lag
 * each have set, last, default and support accessors. An ALS on/off switch has its own state and
 * default.
 */
using System.Security;
using static Dashboard.Ui0071.LIDMgrLib.LIDMgrLibDef;

namespace Dashboard.Ui0071.LIDMgrLib
{
    // LIDMgrData.dll Wrapper.
    public interface ILIDMgrLibWrapper
    {
        bool DllInitialize();
        bool DllFinalize();

        //
        // Request / Last / Default (displayoff mode)
        //
        bool SetRequestMode(LID_MODE eMode);
        /// <summary>
        /// Last and default values are written into the caller's ref variable; setting passes the
        /// enum by value.
        /// </summary>
        bool GetLastMode(ref LID_MODE eMode);
        bool GetDefaultMode(ref LID_MODE eMode);
        /// <summary>
        /// The support query fills a plain uint rather than a LID_MODE. That is the same type as
        /// the single-bit LID_SUPPORTMODE_ constants in LIDMgrLibDef.
        /// </summary>
        bool GetSupportMode(ref uint uMode);

        //
        // Available
        //
        bool IsAvailableALS(ref bool bAvailable);


        //
        // Request / Last / Default (al level)
        //
        bool SetRequestLevel(LID_AL_LEVEL eLevel);
        bool GetLastLevel(ref LID_AL_LEVEL eLevel);
        bool GetDefaultLevel(ref LID_AL_LEVEL eLevel);
        bool GetSupportLevel(ref uint uLevel);

        //
        // Request / Last / Default (timelag)
        //
        bool SetRequestLCDOffTimeLag(LID_TIMELAG eLag);
        bool GetLastLCDOffTimeLag(ref LID_TIMELAG eLag);
        bool GetDefaultLCDOffTimeLag(ref LID_TIMELAG eLag);
        bool GetSupportLCDOffTimeLag(ref uint uLag);


        //
        // Enable / Default
        //
        bool EnableUsingALS(bool bUsing);
        bool IsEnableUsingALS(ref bool bUsing);
        bool GetDefaultEnableUsingALS(ref bool bUsing);
    }
}
