using System;
using System.Threading.Tasks;

namespace Lorvolin.Cst.CstGatewaySdk_Interface
{
    public interface ICstGateway
    {
        bool HasError();
        /// <summary>
        /// 機能の対応可否を取得する。
        /// </summary>
        /// <returns>true:対応 false:非対応</returns>
        Task<bool> GetCapabilityAsync(Function func);
        /// <summary>
        /// WALK AWAY LOCKを取得する。
        /// </summary>
        /// <returns>WalkAwayLockSetting</returns>
        Task<WalkAwayLockSetting> GetWalkAwayLockAsync();
        /// <summary>
        /// WALK AWAY LOCKを設定する。
        /// </summary>
        /// <param name="value">WalkAwayLockSetting</param>
        /// <returns>true:成功 false:失敗</returns>
        Task<bool> SetWalkAwayLockAsync(WalkAwayLockSetting value);
        /// <summary>
        /// ロック実行条件とする離席時間（カメラ）を取得する
        /// </summary>
        /// <returns>離席時間</returns>
        Task<int> GetWalkAwayLockIntervalForLockAsync();
        /// <summary>
        /// ロック実行条件とする離席時間（カメラ）を設定する
        /// </summary>
        /// <param name="interval">離席時間</param>
        /// <returns>true：成功、false：失敗</returns>
        Task<bool> SetWalkAwayLockIntervalForLockAsync(int interval);
        /// <summary>
        /// WAKE ON APPROACHを取得する。
        /// </summary>
        /// <returns>WakeOnApproachSetting</returns>
        Task<WakeOnApproachSetting> GetWakeOnApproachAsync();
        /// <summary>
        /// WAKE ON APPROACHを設定する。
        /// </summary>
        /// <param name="setting">WakeOnApproachSetting</param>
        /// <returns>true:成功 false:失敗</returns>
        Task<bool> SetWakeOnApproachAsync(WakeOnApproachSetting setting);
        /// <summary>
        /// ONLOOKER DETECTIONを取得する。
        /// </summary>
        /// <returns>OnlookerDetectionSetting</returns>
        Task<OnlookerDetectionSetting> GetOnlookerDetectionAsync();
        /// <summary>
        /// ONLOOKER DETECTIONを設定する。
        /// </summary>
        /// <param name="setting">OnlookerDetectionSetting</param>
        /// <returns>true:成功 false:失敗</returns>
        Task<bool> SetOnlookerDetectionAsync(OnlookerDetectionSetting setting);
        /// <summary>
        /// EXTERNAL DISPLAY ENABLEを取得する。
        /// </summary>
        /// <returns>ExternalDisplayEnableFunction</returns>
        Task<ExternalDisplayEnableFunction> GetExternalDisplayEnableAsync();
        /// <summary>
        /// EXTERNAL DISPLAY ENABLEを設定する。
        /// </summary>
        /// <param name="value">ExternalDisplayEnableFunction</param>
        /// <returns>true:成功 false:失敗</returns>
        Task<bool> SetExternalDisplayEnableAsync(ExternalDisplayEnableFunction value);
        /// <summary>
        /// デフォルト値を取得する
        /// </summary>
        /// <param name="func">Function</param>
        /// <returns>デフォルト値</returns>
        Task<int> GetDefaultValueAsync(string func);
        ///	<summary>
        ///	当アプリのプロセスにおいて、Event処理が発生したとき指定したコールバックを返すが
        ///	Gateway Serviceからのイベントはすべて通知してくるため
        ///	AP側でfilter()する。
        ///	</summary>
        ///	<param name="callback">Event</param>
        Task RegisterCallbackAsync(Action<Event> callback);
        ///	<summary>
        ///	RegisterCallbackでCallbackされる。
        ///	</summary>
        void RequestCallback();
        ///	<summary>
        ///	RegisterCallbackを解除する。
        ///	</summary>
        Task UnregisterCallbackAsync();
        /// <summary>
        /// LOOK AWAY POWER SAVINGを取得する。
        /// </summary>
        /// <returns>LookAwayPowerSavingSetting</returns>
        Task<LookAwayPowerSavingSetting> GetLookAwayPowerSavingAsync();
        /// <summary>
        /// LOOK AWAY POWER SAVINGを設定する。
        /// </summary>
        /// <param name="setting">LookAwayPowerSavingSetting</param>
        /// <returns>true:成功 false:失敗</returns>
        Task<bool> SetLookAwayPowerSavingAsync(LookAwayPowerSavingSetting setting);
    }
}
