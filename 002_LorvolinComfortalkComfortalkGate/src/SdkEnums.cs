/*
 * Enumerates the setting values passed to and returned by the SDK interface methods.
 */
using System;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface
{
    /// <summary>
    /// カメラ
    /// </summary>
    public enum CameraSettingType
    {
        /// <summary>
        /// Enable is 0, so default(CameraSettingType) reads as Enable.
        /// </summary>
        Enable,
        Disable,
    }

    public enum Function
    {
        InternalCameraBlur,
        InternalCameraBrightnessCorrection,
        InternalMicEffect,
        /// <summary>
        /// Noise cancel has one entry per direction, because its get and set methods take a
        /// MicDirection.
        /// </summary>
        InternalMicNoiseCancelUni,
        InternalMicNoiseCancelOmni,
        InternalSpeakerNoiseCancel,
        InternalSpeakerEqualizer,
        InternalCameraFaceFraming,
    }

    /// <summary>
    /// マイクの指向性
    /// </summary>
    [Flags]
    public enum MicDirection
    {
        /// <summary>
        /// Each member is a single bit, so [Flags] values can be combined: Uni | ASR = 0x04 | 0x10
        /// = 0x14. Undefined is 0x01, so the default value 0 matches no named member.
        /// </summary>
        Undefined = 0x01,
        Disable = 0x02,
        Uni = 0x04,
        Omni = 0x08,
        ASR = 0x10,
        Record = 0x20,
    }

    /// <summary>
    /// マイクのノイズキャンセル(音声認識)
    /// </summary>
    public enum MicNoiseCancel
    {
        Enable,
        Disable,
    }

    /// <summary>
    /// スピーカー用ノイズキャンセル
    /// </summary>
    public enum SpeakerNoiseCancel
    {
        Enable,
        Disable,
    }

    /// <summary>
    /// スピーカプリセット
    /// </summary>
    [Flags]
    public enum SpeakerPreset
    {
        Undefined = 0x01,
        Disable = 0x02,
        HandsFree = 0x04,
        MovieAndMusic = 0x08,
        Standard = 0x10,
    }

}
