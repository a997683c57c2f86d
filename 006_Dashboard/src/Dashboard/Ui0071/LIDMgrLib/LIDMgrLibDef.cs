/*
 * Values shared with the lid display-off library. Single-bit uint flags describe supported modes,
 * levels and time lags. Enums carry the mode, time lag and ambient-light level themselves. Each
 * support flag equals 1 shifted left by its matching enum value.
 */
namespace Dashboard.Ui0071.LIDMgrLib
{
    public static class LIDMgrLibDef
    {
        /// <summary>
        /// Distinct bits combine with OR; for example, QUICK | DELAY is 0x0006. LIDMODE_DELAY is 2,
        /// and 1 &lt;&lt; 2 gives 0x0004.
        /// </summary>
        public const uint LID_SUPPORTMODE_NOT_RESERVED = 0x0001;
        public const uint LID_SUPPORTMODE_QUICK = 0x0002;
        public const uint LID_SUPPORTMODE_DELAY = 0x0004;
        public const uint LID_SUPPORTMODE_DISABLE = 0x0008;


        public const uint LID_SUPPORTLEVEL_NOT_RESERVED = 0x0001;
        public const uint LID_SUPPORTLEVEL_LOW = 0x0002;
        public const uint LID_SUPPORTLEVEL_MEDIUM = 0x0004;
        public const uint LID_SUPPORTLEVEL_HIGH = 0x0008;


        /// <summary>
        /// Here the shift is by minutes: 1M is 1 &lt;&lt; 1, 3M is 1 &lt;&lt; 3 = 0x0008, 5M is 1
        /// &lt;&lt; 5 = 0x0020, and 10M is 1 &lt;&lt; 10 = 0x0400.
        /// </summary>
        public const uint LID_SUPPORTTIMELAG_NOT_RESERVED = 0x0001;
        public const uint LID_SUPPORTTIMELAG_1M = 0x0002;
        public const uint LID_SUPPORTTIMELAG_3M = 0x0008;
        public const uint LID_SUPPORTTIMELAG_5M = 0x0020;
        public const uint LID_SUPPORTTIMELAG_10M = 0x0400;


        //!
        // @brief	Mode of displayoff
        ///
        public enum LID_MODE
        {
            /// <summary>
            /// Values run from 0 to 3 by implicit increment, and LID_MODE_NUM follows as 4.
            /// </summary>
            LIDMODE_NOT_RESERVED = 0x0000,
            /// 使用しない
            LIDMODE_QUICK,
            /// ただちに
            LIDMODE_DELAY,
            /// ディレイをかける
            LIDMODE_DISABLE,
            /// 使用不可（制御対象外）

            LID_MODE_NUM,
        } ;

        //!
        // @brief	Time lag of displayoff
        ///
        public enum LID_TIMELAG
        {
            /// <summary>
            /// Each value equals its minutes. TIMELAG_NUM follows TIMELAG_10M as 11, one past the
            /// largest value rather than the member count.
            /// </summary>
            TIMELAG_NOT_RESERVED = 0x0000,
            /// 未使用
            TIMELAG_1M = 1,
            /// 1分
            TIMELAG_3M = 3,
            /// 3分
            TIMELAG_5M = 5,
            /// 5分
            TIMELAG_10M = 10,
            /// 10分

            TIMELAG_NUM,
        } ;

        //!
        // @brief	Level of Illumination
        ///
        public enum LID_AL_LEVEL
        {
            /// <summary>
            /// LEVEL_LOW through LEVEL_HIGH are 1 to 3, and AL_LEVEL_NUM is 4.
            /// </summary>
            LEVEL_NOT_RESERVED = 0x0000,
            /// 未使用
            LEVEL_LOW,
            /// 小
            LEVEL_MEDIUM,
            /// 中
            LEVEL_HIGH,
            /// 大

            AL_LEVEL_NUM,
        } ;

    }
}
