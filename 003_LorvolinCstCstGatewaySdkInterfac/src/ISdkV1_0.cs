/*
 * Asynchronous contract for reading and changing gateway feature settings. Most features have a
 * Get/Set pair over an enum or an interval, alongside availability and default-value lookups keyed
 * by a function name string. Callers register one event callback, may ask the service to invoke it
 * through RequestCallback, and remove it with UnregisterCallbackAsync.
 */
using System;
using System.Threading.Tasks;

namespace Lorvolin.Cst.CstGatewaySdk_Interface
{
    /// <summary>
    /// SDK v1.0. 失敗は Task.Exception (CstGatewaySdkException) で返る。
    /// </summary>
    public interface ISdkV1_0
    {
        /// <summary>機能の対応状況取得 (funcName: Function の名前)</summary>
        Task<bool> GetFuncAvailabilityAsync(string funcName);

        Task<WalkAwayLockSetting> GetWalkAwayLockAsync();
        Task SetWalkAwayLockAsync(WalkAwayLockSetting setting);

        /// <summary>ロック実行条件とする離席時間（ミリ秒）</summary>
        Task<int> GetWalkAwayLockIntervalForLockAsync();
        /// <summary>
        /// The interval is in milliseconds, matching the getter above.
        /// </summary>
        Task SetWalkAwayLockIntervalForLockAsync(int interval);

        Task<WakeOnApproachSetting> GetWakeOnApproachAsync();
        Task SetWakeOnApproachAsync(WakeOnApproachSetting setting);

        Task<OnlookerDetectionSetting> GetOnlookerDetectionAsync();
        Task SetOnlookerDetectionAsync(OnlookerDetectionSetting setting);

        /// <summary>
        /// ExternalDisplayEnableFunction is a flags enum, so one value can combine features, e.g.
        /// WAL | OLD gives 0x05.
        /// </summary>
        Task<ExternalDisplayEnableFunction> GetExternalDisplayEnableAsync();
        Task SetExternalDisplayEnableAsync(ExternalDisplayEnableFunction value);

        /// <summary>各機能のデフォルト設定値読込</summary>
        Task<int> GetDefaultValueAsync(string funcName);

        /// <summary>コールバック登録処理</summary>
        Task RegisterCallbackAsync(Action<Event> callback);
        /// <summary>登録済みコールバックを呼ばせる</summary>
        void RequestCallback();
        /// <summary>コールバック削除処理</summary>
        Task UnregisterCallbackAsync();
    }
}
