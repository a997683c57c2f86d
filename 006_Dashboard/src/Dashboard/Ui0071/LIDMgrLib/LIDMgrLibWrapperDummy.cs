/*
 * Stands in for the LIDMgr DLL wrapper behind the same ILIDMgrLibWrapper interface, without
 * calling any native code. Every method returns true. The getters fill their ref argument from the
 * constants below, and the setters ignore their argument, so a value passed to SetRequestMode,
 * SetRequestLevel, SetRequestLCDOffTimeLag or EnableUsingALS is never read back by the matching
 * getter. Since it keeps no state, calls can come in any order.
 */
namespace Dashboard.Ui0071.LIDMgrLib
{
    public class LIDMgrLibWrapperDummy : UnManagedDll, ILIDMgrLibWrapper
    {
        #region 定数

        /// <summary>
        /// Each setting has a last value and a default value that differ, so code that compares
        /// GetLastMode with GetDefaultMode, or the level, lag or ALS pairs, sees a difference.
        /// </summary>
        private const LIDMgrLibDef.LID_MODE DUMMY_LAST_MODE = LIDMgrLibDef.LID_MODE.LIDMODE_DISABLE;
        private const LIDMgrLibDef.LID_MODE DUMMY_DEFUALT_MODE = LIDMgrLibDef.LID_MODE.LIDMODE_QUICK;
        /// <summary>
        /// GetSupportMode returns this unchanged, so callers that derive allowed modes from it
        /// always see this fixed value, whatever SetRequestMode received.
        /// </summary>
        private const uint DUMMY_SUPPORT_MODE = 0x0E;

        private const bool DUMMY_ALS_AVAILABLE = true;

        private const LIDMgrLibDef.LID_AL_LEVEL DUMMY_LAST_LEVEL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_LOW;
        private const LIDMgrLibDef.LID_AL_LEVEL DUMMY_DEFAULT_LEVEL = LIDMgrLibDef.LID_AL_LEVEL.LEVEL_HIGH;
        private const uint DUMMY_SUPPORT_LEVEL = 0x0E;

        private const LIDMgrLibDef.LID_TIMELAG DUMMY_LAST_LAG = LIDMgrLibDef.LID_TIMELAG.TIMELAG_10M;
        private const LIDMgrLibDef.LID_TIMELAG DUMMY_DEFAULT_LAG = LIDMgrLibDef.LID_TIMELAG.TIMELAG_1M;
        private const uint DUMMY_SUPPORT_LAG = 0x00042A;

        private const bool DUMMY_LAST_ALS_USING = true;
        private const bool DUMMY_DEFUALT_ALS_USING = false;

        #endregion 定数

        /// <summary>
        /// Calls no Load, unlike LIDMgrLibWrapper, whose constructor builds the DLL path and loads
        /// it.
        /// </summary>
        public LIDMgrLibWrapperDummy()
        {
        }

        /// <summary>
        /// Succeeds without connecting to anything, so DllFinalize does not have to pair with it.
        /// </summary>
        public bool DllInitialize()
        {
            return true;
        }

        public bool DllFinalize()
        {
            return true;
        }
        
        public bool SetRequestMode(LIDMgrLibDef.LID_MODE eMode)
        {
            return true;
        }

        /// <summary>
        /// Reports DUMMY_LAST_MODE even after SetRequestMode was called with another mode.
        /// </summary>
        public bool GetLastMode(ref LIDMgrLibDef.LID_MODE eMode)
        {
            eMode = DUMMY_LAST_MODE;
            return true;
        }

        public bool GetDefaultMode(ref LIDMgrLibDef.LID_MODE eMode)
        {
            eMode = DUMMY_DEFUALT_MODE;
            return true;
        }

        public bool GetSupportMode(ref uint uMode)
        {
            uMode = DUMMY_SUPPORT_MODE;
            return true;
        }

        public bool IsAvailableALS(ref bool bAvailable)
        {
            bAvailable = DUMMY_ALS_AVAILABLE;
            return true;
        }

        public bool SetRequestLevel(LIDMgrLibDef.LID_AL_LEVEL eLevel)
        {
            return true;
        }

        public bool GetLastLevel(ref LIDMgrLibDef.LID_AL_LEVEL eLevel)
        {
            eLevel = DUMMY_LAST_LEVEL;
            return true;
        }

        public bool GetDefaultLevel(ref LIDMgrLibDef.LID_AL_LEVEL eLevel)
        {
            eLevel = DUMMY_DEFAULT_LEVEL;
            return true;
        }

        public bool GetSupportLevel(ref uint uLevel)
        {
            uLevel = DUMMY_SUPPORT_LEVEL;
            return true;
        }

        public bool SetRequestLCDOffTimeLag(LIDMgrLibDef.LID_TIMELAG eLag)
        {
            return true;
        }

        public bool GetLastLCDOffTimeLag(ref LIDMgrLibDef.LID_TIMELAG eLag)
        {
            eLag = DUMMY_LAST_LAG;
            return true;
        }

        public bool GetDefaultLCDOffTimeLag(ref LIDMgrLibDef.LID_TIMELAG eLag)
        {
            eLag = DUMMY_DEFAULT_LAG;
            return true;
        }

        public bool GetSupportLCDOffTimeLag(ref uint uLag)
        {
            uLag = DUMMY_SUPPORT_LAG;
            return true;
        }

        public bool EnableUsingALS(bool bUsing)
        {
            return true;
        }

        /// <summary>
        /// Returns DUMMY_LAST_ALS_USING whatever EnableUsingALS was given.
        /// </summary>
        public bool IsEnableUsingALS(ref bool bUsing)
        {
            bUsing = DUMMY_LAST_ALS_USING;
            return true;
        }

        public bool GetDefaultEnableUsingALS(ref bool bUsing)
        {
            bUsing = DUMMY_DEFUALT_ALS_USING;
            return true;
        }
    }
}
