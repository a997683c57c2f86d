/*
 * Wraps a vendor SDK that is loaded at runtime from a DLL under Program Files and exposes its
 * microphone, speaker and camera settings through one shared instance. The constructor reads the
 * SDK's major version and keeps the richest implementation it can create: V1_1, otherwise V1_0.
 * Getters forward to that implementation and let its exceptions reach the caller, while setters
 * turn any exception into false. The speaker equalizer getter also records whether an earphone
 * jack blocked the read, which GetIsEarphoneJackPlugged later reports.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Exceptions;
using System.IO;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface
{
    public class ComfortalkGateway : IComfortalkGateway
    {
        /// <summary>
        /// Lazy with its default mode builds the gateway once, on the first GetInstance call, even
        /// when several threads ask at the same time.
        /// </summary>
        private static Lazy<IComfortalkGateway> _instance = new Lazy<IComfortalkGateway>(() => new ComfortalkGateway());
        public static Dictionary<Function, bool?> Capability { get; private set; } = new Dictionary<Function, bool?>()
        {
            { Function.InternalMicEffect, null },
            { Function.InternalMicNoiseCancelUni, null },
            { Function.InternalSpeakerNoiseCancel, null },
            { Function.InternalSpeakerEqualizer, null },
            { Function.InternalCameraBlur, null },
            { Function.InternalCameraBrightnessCorrection, null },
            { Function.InternalCameraFaceFraming, null },
        };
        private ISdkV1_0 _sdk1_0;
        private ISdkV1_1 _sdk1_1;
        private bool _isEarphoneJackPlugged;

        private ComfortalkGateway()
        {
            // Any failure while loading the DLL or creating objects is swallowed here and leaves
            // both SDK fields null, so callers must check HasError rather than catch exceptions.
            try
            {
                var assembly = Assembly.LoadFrom(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Lorvolin", "Comfortalk", "ComfortalkGatewaySdk.dll"));
                dynamic sdkVersion = assembly?.CreateInstance("Lorvolin.Comfortalk.ComfortalkGateway.COMFORTABLE.SdkVersion");
                // If the DLL has no SdkVersion type, sdkVersion is null and the version falls back
                // to 0. Any major version other than 1 then selects no SDK.
                dynamic majorVersion = sdkVersion?.GetMajor() ?? 0;
                if (majorVersion == 1)
                {
                    // The V1_1 object is stored in both fields. V1_0 calls therefore go through
                    // the same instance, and only face framing needs _sdk1_1.
                    if (assembly?.CreateInstance("Lorvolin.Comfortalk.ComfortalkGateway.COMFORTABLE.SdkV1_1") is ISdkV1_1 v11)
                    {
                        _sdk1_1 = v11;
                        _sdk1_0 = v11;
                    }
                    else if (assembly?.CreateInstance("Lorvolin.Comfortalk.ComfortalkGateway.COMFORTABLE.SdkV1_0") is ISdkV1_0 v10)
                    {
                        _sdk1_0 = v10;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public bool HasError()
        {
            // Both successful branches set _sdk1_0, so this is false whenever either SDK version
            // loaded.
            return _sdk1_0 == null;
        }

        public static IComfortalkGateway GetInstance()
        {
            return _instance.Value;
        }

        /// <summary>
        /// Returns false when no SDK loaded or when the SDK reports the function as unsupported.
        /// Other exceptions from the SDK, such as busy or timeout, reach the caller. The enum
        /// member's name is sent as the function key.
        /// </summary>
        public async Task<bool> GetCapabilityAsync(Function func)
        {
            if (_sdk1_0 == null)
            {
                return false;
            }
            try
            {
                bool isSupport = await _sdk1_0.GetFuncAvailabilityAsync(func.ToString());
                return isSupport;
            }
            catch (NotSupportFunctionException)
            {
                return false;
            }
        }

        public async Task<MicDirection> GetEffectAsync()
        {
            return await _sdk1_0?.GetInternalMicEffectAsync();
        }

        /// <summary>
        /// The same pattern holds for every setter: any exception becomes false, so a caller cannot
        /// tell a rejected value from a busy or timed-out SDK.
        /// </summary>
        public async Task<bool> SetEffectAsync(MicDirection value)
        {
            try
            {
                return await _sdk1_0?.SetInternalMicEffectAsync(value);
            }
            catch
            {
                return false;
            }
        }

        public async Task<MicNoiseCancel> GetNoiseCancelAsync(MicDirection mic)
        {
            return await _sdk1_0?.GetInternalMicNoiseCancelAsync(mic);
        }

        public async Task<bool> SetNoiseCancelAsync(MicDirection mic, MicNoiseCancel value)
        {
            try
            {
                return await _sdk1_0?.SetInternalMicNoiseCancelAsync(mic, value);
            }
            catch
            {
                return false;
            }
        }

        public async Task<SpeakerNoiseCancel> GetSpeakerNoiseCancelAsync()
        {
            return await _sdk1_0?.GetInternalSpeakerNoiseCancelAsync();
        }

        public async Task<bool> SetSpeakerNoiseCancelAsync(SpeakerNoiseCancel spkNoiseCancel)
        {
            try
            {
                return await _sdk1_0?.SetInternalSpeakerNoiseCancelAsync(spkNoiseCancel);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A successful read clears the jack flag. A plugged-jack or not-supported error sets the
        /// flag and yields SpeakerPreset.Disable instead of throwing, and any other exception is
        /// rethrown unchanged.
        /// </summary>
        public async Task<SpeakerPreset> GetSpeakerEqualizerAsync()
        {
            try
            {
                var speakerPreset = await _sdk1_0?.GetInternalSpeakerEqualizerAsync();
                _isEarphoneJackPlugged = false;
                return speakerPreset;
            }
            catch (Exception e)
            {
                if (e is PlugedEarphoneJackException || e is NotSupportFunctionException)
                {
                    _isEarphoneJackPlugged = true;
                    return SpeakerPreset.Disable;
                }
                throw;
            }
        }

        public async Task<bool> SetSpeakerEqualizerAsync(SpeakerPreset speakerPreset)
        {
            try
            {
                return await _sdk1_0?.SetInternalSpeakerEqualizerAsync(speakerPreset);
            }
            catch
            {
                return false;
            }
        }

        public async Task<CameraSettingType> GetCameraBlurAsync()
        {
            return await _sdk1_0?.GetInternalCameraBlurAsync();
        }

        public async Task<bool> SetCameraBlurAsync(CameraSettingType value)
        {
            try
            {
                return await _sdk1_0?.SetInternalCameraBlurAsync(value);
            }
            catch
            {
                return false;
            }
        }

        public async Task<CameraSettingType> GetCameraBrightnessCorrectAsync()
        {
            return await _sdk1_0?.GetInternalCameraBrightnessCorrectionAsync();
        }

        public async Task<bool> SetCameraBrightnessCorrectAsync(CameraSettingType value)
        {
            try
            {
                return await _sdk1_0?.SetInternalCameraBrightnessCorrectionAsync(value);
            }
            catch
            {
                return false;
            }
        }

        public async Task<CameraSettingType> GetCameraFaceFramingAsync()
        {
            // Face framing is reachable only through the V1_1 interface, so a V1_0-only SDK leaves
            // _sdk1_1 null here even though HasError returns false.
            return await _sdk1_1?.GetInternalCameraFaceFramingAsync();
        }

        public async Task<bool> SetCameraFaceFramingAsync(CameraSettingType value)
        {
            try
            {
                return await _sdk1_1?.SetInternalCameraFaceFramingAsync(value);
            }
            catch
            {
                return false;
            }
        }

        public async Task<int> GetDefaultValueAsync(string func)
        {
            // Unlike the setters, this has no catch, so SDK exceptions such as timeouts reach the
            // caller.
            return await _sdk1_0?.GetDefaultValueAsync(func);
        }

        public bool GetIsEarphoneJackPlugged()
        {
            // Reflects only the outcome of the latest GetSpeakerEqualizerAsync call, and stays
            // false until one of those calls fails with a jack or not-supported error.
            return _isEarphoneJackPlugged;
        }
    }
}
