// Stand-in for the vendor's Comfortalk gateway SDK (ComfortalkGatewaySdk.dll), which ComfortalkGateway loads by
// reflection from Lorvolin\Comfortalk under Program Files. Keeps each setting in memory, starting at its default;
// the members the gateway never calls throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions;

namespace Lorvolin.Comfortalk.ComfortalkGateway.COMFORTABLE
{
    public class SdkVersion
    {
        public int GetMajor() => 1;
    }

    public class SdkV1_1 : ISdkV1_1
    {
        /// <summary>True while earphones are plugged into the jack: the speaker equalizer is then out of reach.</summary>
        public static bool EarphoneJackPlugged { get; set; }

        private static readonly Dictionary<string, int> Defaults = new Dictionary<string, int>
        {
            { nameof(Function.InternalCameraBlur), (int)CameraSettingType.Disable },
            { nameof(Function.InternalCameraBrightnessCorrection), (int)CameraSettingType.Disable },
            { nameof(Function.InternalCameraFaceFraming), (int)CameraSettingType.Disable },
            { nameof(Function.InternalMicEffect), (int)MicDirection.Uni },
            { nameof(Function.InternalMicNoiseCancelUni), (int)MicNoiseCancel.Enable },
            { nameof(Function.InternalMicNoiseCancelOmni), (int)MicNoiseCancel.Enable },
            { nameof(Function.InternalSpeakerNoiseCancel), (int)SpeakerNoiseCancel.Disable },
            { nameof(Function.InternalSpeakerEqualizer), (int)SpeakerPreset.Standard },
        };

        private readonly Dictionary<string, int> _values = new Dictionary<string, int>(Defaults);

        private async Task<int> Read(string funcName)
        {
            if (!_values.TryGetValue(funcName, out int value))
                throw new NotSupportFunctionException(funcName);
            return value;
        }

        private async Task<bool> Write(string funcName, int value)
        {
            if (!_values.ContainsKey(funcName))
                throw new NotSupportFunctionException(funcName);
            _values[funcName] = value;
            return true;
        }

        private static void CheckEarphoneJack()
        {
            if (EarphoneJackPlugged)
                throw new PlugedEarphoneJackException();
        }

        public void RegisterCallback(Action callbackProc, string Key) => throw new NotSupportedException();

        public void UnregisterCallback(string Key) => throw new NotSupportedException();

        public async Task<bool> GetFuncAvailabilityAsync(string funcName) => _values.ContainsKey(funcName) ? true : throw new NotSupportFunctionException(funcName);

        public async Task<CameraSettingType> GetInternalCameraBlurAsync() => (CameraSettingType)await Read(nameof(Function.InternalCameraBlur));

        public Task<bool> SetInternalCameraBlurAsync(CameraSettingType cameraSettingType) => Write(nameof(Function.InternalCameraBlur), (int)cameraSettingType);

        public async Task<CameraSettingType> GetInternalCameraBrightnessCorrectionAsync() => (CameraSettingType)await Read(nameof(Function.InternalCameraBrightnessCorrection));

        public Task<bool> SetInternalCameraBrightnessCorrectionAsync(CameraSettingType cameraSettingType) => Write(nameof(Function.InternalCameraBrightnessCorrection), (int)cameraSettingType);

        public async Task<CameraSettingType> GetInternalCameraFaceFramingAsync() => (CameraSettingType)await Read(nameof(Function.InternalCameraFaceFraming));

        public Task<bool> SetInternalCameraFaceFramingAsync(CameraSettingType cameraSettingType) => Write(nameof(Function.InternalCameraFaceFraming), (int)cameraSettingType);

        public async Task<MicDirection> GetInternalMicEffectAsync() => (MicDirection)await Read(nameof(Function.InternalMicEffect));

        public Task<bool> SetInternalMicEffectAsync(MicDirection micDirection) => Write(nameof(Function.InternalMicEffect), (int)micDirection);

        public async Task<MicNoiseCancel> GetInternalMicNoiseCancelAsync(MicDirection micDirection) => (MicNoiseCancel)await Read("InternalMicNoiseCancel" + micDirection);

        public Task<bool> SetInternalMicNoiseCancelAsync(MicDirection micDirection, MicNoiseCancel micNoiseCancel) => Write("InternalMicNoiseCancel" + micDirection, (int)micNoiseCancel);

        public async Task<SpeakerPreset> GetInternalSpeakerEqualizerAsync()
        {
            CheckEarphoneJack();
            return (SpeakerPreset)await Read(nameof(Function.InternalSpeakerEqualizer));
        }

        public async Task<bool> SetInternalSpeakerEqualizerAsync(SpeakerPreset speakerPreset)
        {
            CheckEarphoneJack();
            return await Write(nameof(Function.InternalSpeakerEqualizer), (int)speakerPreset);
        }

        public async Task<SpeakerNoiseCancel> GetInternalSpeakerNoiseCancelAsync() => (SpeakerNoiseCancel)await Read(nameof(Function.InternalSpeakerNoiseCancel));

        public Task<bool> SetInternalSpeakerNoiseCancelAsync(SpeakerNoiseCancel spkNoiseCancel) => Write(nameof(Function.InternalSpeakerNoiseCancel), (int)spkNoiseCancel);

        public async Task<int> GetDefaultValueAsync(string funcName)
        {
            if (!Defaults.TryGetValue(funcName, out int value))
                throw new NotSupportFunctionException(funcName);
            return value;
        }

        public Task<bool> SetDefaultAllAsync() => throw new NotSupportedException();
    }
}
