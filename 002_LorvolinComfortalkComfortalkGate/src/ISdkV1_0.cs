using System;
using System.Threading.Tasks;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface
{
    public interface ISdkV1_0
    {
        /// <summary>
        /// コールバック登録処理
        /// </summary>
        /// <param name="callbackProc"></param>
        /// <param name="Key"></param>
        void RegisterCallback(Action callbackProc, String Key);

        /// <summary>
        /// コールバック削除処理
        /// </summary>
        /// <param name="Key"></param>
        void UnregisterCallback(String Key);

        /// <summary>
        /// 機能の対応状況取得
        /// </summary>
        /// <param name="funcName"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<Boolean> GetFuncAvailabilityAsync(String funcName);

        /// <summary>
        /// カメラぼかし 設定値読込
        /// </summary>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<CameraSettingType> GetInternalCameraBlurAsync();

        /// <summary>
        /// カメラぼかし 設定値変更
        /// </summary>
        /// <param name="cameraSettingType"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetInternalCameraBlurAsync(CameraSettingType cameraSettingType);

        /// <summary>
        /// カメラ明るさ補正 設定値読込
        /// </summary>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<CameraSettingType> GetInternalCameraBrightnessCorrectionAsync();

        /// <summary>
        /// カメラ明るさ補正 設定値変更
        /// </summary>
        /// <param name="cameraSettingType"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetInternalCameraBrightnessCorrectionAsync(CameraSettingType cameraSettingType);

        /// <summary>
        /// マイクの指向性 設定値読込
        /// </summary>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<MicDirection> GetInternalMicEffectAsync();

        /// <summary>
        /// マイクの指向性 設定値変更
        /// </summary>
        /// <param name="micDirection"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetInternalMicEffectAsync(MicDirection micDirection);

        /// <summary>
        /// マイクのノイズキャンセル(音声認識) 設定値読込
        /// </summary>
        /// <param name="micDirection"></param>
        /// OHDが対応しているものは MicDirection.Uni
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<MicNoiseCancel> GetInternalMicNoiseCancelAsync(MicDirection micDirection);

        /// <summary>
        /// マイクのノイズキャンセル(音声認識) 設定値変更
        /// </summary>
        /// <param name="micDirection"></param>
        /// <param name="micNoiseCancel"></param>
        /// OHDが対応しているものは MicDirection.Uni
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetInternalMicNoiseCancelAsync(MicDirection micDirection, MicNoiseCancel micNoiseCancel);

        /// <summary>
        /// スピーカープリセット値設定 設定値読込
        /// </summary>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<SpeakerPreset> GetInternalSpeakerEqualizerAsync();

        /// <summary>
        /// スピーカープリセット値設定 設定値変更
        /// </summary>
        /// <param name="speakerPreset"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// PlugedEarphoneJackException - EGW本体にイヤフォンなどが接続されている場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetInternalSpeakerEqualizerAsync(SpeakerPreset speakerPreset);

        /// <summary>
        /// スピーカー用ノイズキャンセル 設定値読込
        /// </summary>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<SpeakerNoiseCancel> GetInternalSpeakerNoiseCancelAsync();

        /// <summary>
        /// スピーカー用ノイズキャンセル 設定値変更
        /// </summary>
        /// <param name="spkNoiseCancel"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetInternalSpeakerNoiseCancelAsync(SpeakerNoiseCancel spkNoiseCancel);

        /// <summary>
        /// 各機能のデフォルト設定値読込
        /// </summary>
        /// <param name="funcName"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<int> GetDefaultValueAsync(String funcName);

        /// <summary>
        /// 制御・設定情報初期化
        /// </summary>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// PlugedEarphoneJackException - EGW本体にイヤフォンなどが接続されている場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetDefaultAllAsync();
    }
}
