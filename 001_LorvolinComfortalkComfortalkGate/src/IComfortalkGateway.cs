using System.Threading.Tasks;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface
{
    public interface IComfortalkGateway
    {
        bool HasError();

        /// <summary>
        /// This method is used to check sdk is support interface or not
        /// </summary>
        /// <param name="func">The interface to be checked if it is supported or not</param>
        /// <returns>
        /// Return true (yes) when the function exists on ComfortalkGateway module and the value is readable, false (no) if otherwise.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException" />
        Task<bool> GetCapabilityAsync(Function func);

        /// <summary>
        /// This method is used to get the microphone effect audio ADC of Lorvolin tablet.
        /// </summary>
        /// <returns>
        /// Return the internal mic effect audio ADC.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When sending message to ACC, ACC module does not respond any result code
        /// </exception>
        /// <exception cref="InvalidValueException">
        /// When sending message to ACC, result code on response message is FAILURE
        /// </exception>
        Task<MicDirection> GetEffectAsync();

        /// <summary>
        /// This method is used to set the microphone effect audio ADC of Lorvolin tablet.
        /// </summary>
        /// <param name="value">The supported audio ADC values of Lorvolin tablet.</param>
        Task<bool> SetEffectAsync(MicDirection value);

        /// <summary>
        /// This method is used to get the microphone noise cancel value. 
        /// </summary>
        /// <param name="mic">The supported audio ADC values of Lorvolin tablet</param>
        /// <returns>
        /// Return The audio microphone noise cancel value.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When sending message to ACC, ACC module does not respond any result code
        /// </exception>
        /// <exception cref="InvalidValueException">
        /// When sending message to ACC, result code on response message is FAILURE
        /// </exception>
        Task<MicNoiseCancel> GetNoiseCancelAsync(MicDirection mic);

        /// <summary>
        /// This method is used to set the microphone noise cancel value.
        /// </summary>
        /// <param name="mic">The supported audio ADC values of Lorvolin tablet.</param>
        /// <param name="value">The audio microphone noise cancel value.</param>
        Task<bool> SetNoiseCancelAsync(MicDirection mic, MicNoiseCancel value);

        /// <summary>
        /// This method is used to get the speaker(s) noise cancel value. 
        /// </summary>
        /// <returns>
        /// Return The audio Speaker(s) noise cancel value.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When sending message to ACC, ACC module does not respond any result code
        /// </exception>
        /// <exception cref="InvalidValueException">
        /// When sending message to ACC, result code on response message is FAILURE
        /// </exception>
        Task<SpeakerNoiseCancel> GetSpeakerNoiseCancelAsync();

        /// <summary>
        /// This method is used to set the speaker(s) noise cancel value.
        /// </summary>
        /// <param name="spkNoiseCancel">The supported audio speaker noise cancel values of Lorvolin tablet.</param>
        Task<bool> SetSpeakerNoiseCancelAsync(SpeakerNoiseCancel spkNoiseCancel);

        /// <summary>
        /// This method is used to get the speaker(s) equalizer preset value of Lorvolin tablet.
        /// </summary>
        /// <returns>
        /// Return the speaker(s) equalizer preset value.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When sending message to ACC, ACC module does not respond any result code
        /// </exception>
        /// <exception cref="InvalidValueException">
        /// When sending message to ACC, result code on response message is FAILURE
        /// </exception>
        /// <exception cref="PlugedEarphoneJackException">
        /// When sending message to ACC, result code on response message is PLUGGED_EARPHONE_JACK
        /// </exception>
        Task<SpeakerPreset> GetSpeakerEqualizerAsync();

        /// <summary>
        /// This method is used to set the speaker(s) equalizer preset value of Lorvolin tablet.
        /// </summary>
        /// <param name="speakerPreset">The supported audio speaker equalizer preset values of Lorvolin tablet.</param>
        Task<bool> SetSpeakerEqualizerAsync(SpeakerPreset speakerPreset);

        /// <summary>
        /// This method is used to get the camera blur control value of Lorvolin tablet.
        /// </summary>
        /// <returns>
        /// Return the camera blur control value.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When sending message to ACC, ACC module does not respond any result code
        /// </exception>
        /// <exception cref="InvalidValueException">
        /// When sending message to ACC, result code on response message is FAILURE
        /// </exception>
        Task<CameraSettingType> GetCameraBlurAsync();

        /// <summary>
        /// This method is used to set the camera blur control value of Lorvolin tablet.
        /// </summary>
        /// <param name="value">The supported camera blur control value of Lorvolin tablet.</param>
        Task<bool> SetCameraBlurAsync(CameraSettingType value);

        /// <summary>
        /// This method is used to get the camera brightness control value of Lorvolin tablet.
        /// </summary>
        /// <returns>
        /// Return the camera brightness control value.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When sending message to ACC, ACC module does not respond any result code
        /// </exception>
        /// <exception cref="InvalidValueException">
        /// When sending message to ACC, result code on response message is FAILURE
        /// </exception>
        Task<CameraSettingType> GetCameraBrightnessCorrectAsync();

        /// <summary>
        /// This method is used to set the camera brightness control value of Lorvolin tablet.
        /// </summary>
        /// <param name="value">The supported camera brightness control value of Lorvolin tablet.</param>
        Task<bool> SetCameraBrightnessCorrectAsync(CameraSettingType value);

        /// <summary>
        /// This method is used to get the camera face framing control value of Lorvolin tablet.
        /// </summary>
        /// <returns>
        /// Return the camera face framing control value.
        /// </returns>
        /// <exception cref="NotSupportFunctionException">
        /// When sending message to ACC, ACC module can't found and return NOT_SUPPORT
        /// </exception>
        /// <exception cref="BusyException">
        /// When sending message to ACC, ACC module is busy and return BUSY
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When sending message to ACC, ACC module does not respond any result code
        /// </exception>
        /// <exception cref="InvalidValueException">
        /// When sending message to ACC, result code on response message is FAILURE
        /// </exception>
        Task<CameraSettingType> GetCameraFaceFramingAsync();

        /// <summary>
        /// This method is used to set the camera face framing control value of Lorvolin tablet.
        /// </summary>
        /// <param name="value">The supported camera face framing control value of Lorvolin tablet.</param>
        Task<bool> SetCameraFaceFramingAsync(CameraSettingType value);

        /// <summary>
        /// This method is used to get a default value by function name.
        /// </summary>
        /// <param name="func">It should be supported by VideoInternalCameraControl</param>
        /// <returns>
        /// If SDK get the value successfully, this value will be returned, else, -1 will be returned.
        /// @exception TimeoutException
        /// </returns>
        Task<int> GetDefaultValueAsync(string func);

        bool GetIsEarphoneJackPlugged();
    }
}
