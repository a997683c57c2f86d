using System;

namespace Lorvolin.Cst.CstGatewaySdk_Interface
{
    /// <summary>
    /// 機能
    /// </summary>
    public enum Function
    {
        Wal,
        Woa,
        Ibs,
        Laps,
        Camera,
        Sus,
    }

    /// <summary>
    /// WALK AWAY LOCK
    /// </summary>
    public enum WalkAwayLockSetting
    {
        Off,
        On,
    }

    /// <summary>
    /// WAKE ON APPROACH
    /// </summary>
    public enum WakeOnApproachSetting
    {
        Off,
        Auto,
    }

    /// <summary>
    /// ONLOOKER DETECTION
    /// </summary>
    public enum OnlookerDetectionSetting
    {
        Off,
        Popup,
        Blur,
    }

    /// <summary>
    /// LOOK AWAY POWER SAVING
    /// </summary>
    public enum LookAwayPowerSavingSetting
    {
        Off,
        On,
    }

    /// <summary>
    /// 外部ディスプレイ接続時も有効な機能
    /// </summary>
    [Flags]
    public enum ExternalDisplayEnableFunction
    {
        WAL = 0x01,
        WOA = 0x02,
        OLD = 0x04,
        LAPS = 0x08,
    }
}
