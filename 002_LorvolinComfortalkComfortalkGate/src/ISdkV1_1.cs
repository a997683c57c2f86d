using System;
using System.Threading.Tasks;

namespace Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface
{
    public interface ISdkV1_1 : ISdkV1_0
    {
        /// <summary>
        /// 顔フレーム設定 設定値読込
        /// </summary>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// <returns></returns>
        Task<CameraSettingType> GetInternalCameraFaceFramingAsync();

        /// <summary>
        /// 顔フレーム設定 設定値変更
        /// </summary>
        /// <param name="cameraSettingType"></param>
        /// <see cref="Task.Exception"/>
        /// NotSupportModelException - サポートしていない機種を使用した場合に発生する例外
        /// NotSupportFunctionException - 機能が存在しない場合に発生する例外
        /// DeviceErrorException - サーバからのエラー応答が返却される場合に発生する例外
        /// ExecuteServiceException - Execute Service 処理がエラーとなる場合に発生する例外
        /// <returns></returns>
        Task<Boolean> SetInternalCameraFaceFramingAsync(CameraSettingType cameraSettingType);
    }
}
