/*
 * Wraps a gateway SDK assembly that is loaded at run time from Program Files behind one
 * process-wide instance, and exposes its settings and event callbacks through ICstGateway. The
 * private constructor runs once, on the first GetInstance call. It stores either the v1.1 or the
 * v1.0 SDK object in the single field that every other method reads. Callers should check HasError
 * first: the capability query and the setters report a missing SDK as false, while the settings
 * getters throw. Look-away power saving works only when the v1.1 object was loaded.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Lorvolin.Cst.CstGatewaySdk_Interface
{
    /// <summary>
    /// Any failure during loading leaves the SDK field null, which is the only state the class
    /// tracks.
    /// </summary>
    public class CstGateway : ICstGateway
    {
        /// <summary>v1.0 SDK</summary>
        private ISdkV1_0 _sdk1_0;
        /// <summary>コンストラクタ</summary>
        private CstGateway()
        {
            // The whole load is wrapped so that a missing file, a bad image or a failing
            // reflection call just leaves no SDK, instead of throwing out of the Lazy factory.
            try
            {
                // SDKのPath
                string filePath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    "Lorvolin",
                    "Cst",
                    "CstGatewaySdk.dll"
                );
                // SDK ロード
                Assembly sdkAsm = Assembly.LoadFrom(filePath);

                // バージョン確認
                dynamic ver = sdkAsm.CreateInstance("Lorvolin.Cst.Gateway.CstGatewaySdk.SdkVersion") as dynamic;
                // If SdkVersion cannot be created, CreateInstance gives null, which is read as
                // major 0. Only major 1 is accepted, so a version 2 assembly (GetMajor returning
                // 2) leaves the field null and HasError true.
                if ((ver?.GetMajor() ?? 0) == 1)
                {
                    // v1.1 SDK
                    ISdkV1_1 sdkv11 = sdkAsm?.CreateInstance("Lorvolin.Cst.Gateway.CstGatewaySdk.SdkV1_1")
                        as ISdkV1_1;
                    // The v1.1 type is tried first. The cast returns null when the assembly lacks
                    // it or it does not implement ISdkV1_1.
                    if (sdkv11 != null)
                    {
                        // A v1.1 object is kept in the v1.0-typed field. The look-away members
                        // later cast it back to reach the v1.1-only calls.
                        _sdk1_0 = sdkv11;
                    }
                    else
                    {   // v1.0 SDK
                        ISdkV1_0 sdkv10 = sdkAsm?.CreateInstance("Lorvolin.Cst.Gateway.CstGatewaySdk.SdkV1_0")
                            as ISdkV1_0;
                        // If neither type can be created, the field stays null.
                        if (sdkv10 != null)
                        {
                            _sdk1_0 = sdkv10;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // SDKが存在しない
            }
        }

        /// <summary>
        /// SDKインスタンスが作成されていなければError有(true)
        /// </summary>
        /// <returns>作成されていなければerror有(true)</returns>
        public bool HasError()
        {
            System.IO.Path.Combine("", "");
            // Reports true whenever the constructor stored no SDK, for whatever reason.
            return _sdk1_0 == null;
        }

        /// <summary>
        /// Instance 取得 for singleton
        /// </summary>
        /// <returns>CstGateway</returns>
        public static CstGateway GetInstance()
        {
            // Lazy with only a factory uses its default thread-safe mode, so concurrent first
            // calls still build a single instance.
            return _instance.Value;
        }

        /// <summary>
        /// Get capability of function.
        /// </summary>
        /// <returns>return true, if function is capable. return false, if function is incapable. return false, if HasError is true.</returns>
        public async Task<bool> GetCapabilityAsync(Function func)
        {
            // Without an SDK, every function reports as not capable instead of failing.
            if (_sdk1_0 == null)
            {
                return false;
            }

            // The function is passed to the SDK as the text produced by its ToString().
            bool result = await _sdk1_0.GetFuncAvailabilityAsync(func.ToString());
            return result;
        }

        /// <summary>
        /// WALK AWAY LOCKを取得する。
        /// </summary>
        /// <returns>WalkAwayLockSetting</returns>
        /// <exception cref="Exception">取得に失敗したとき</exception>
        public async Task<WalkAwayLockSetting> GetWalkAwayLockAsync()
        {
            // There is no null guard here. With no SDK loaded the awaited value is null and the
            // call throws, so check HasError before calling.
            WalkAwayLockSetting result = await _sdk1_0?.GetWalkAwayLockAsync()!;
            return result;
        }

        /// <summary>
        /// WALK AWAY LOCKを設定する。
        /// </summary>
        /// <param name="value">WalkAwayLockSetting</param>
        /// <returns>true:設定成功,false:設定失敗</returns>
        public async Task<bool> SetWalkAwayLockAsync(WalkAwayLockSetting value)
        {
            try
            {
                // With no SDK, awaiting the null result throws. The catch turns that, like any SDK
                // failure, into false.
                await _sdk1_0?.SetWalkAwayLockAsync(value)!;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ロック実行条件とする離席時間（カメラ）を取得する
        /// </summary>
        /// <returns>離席時間</returns>
        public async Task<int> GetWalkAwayLockIntervalForLockAsync()
        {
            // Like the other getters, this throws when no SDK was loaded.
            int result = await _sdk1_0?.GetWalkAwayLockIntervalForLockAsync()!;
            return result;
        }

        /// <summary>
        /// ロック実行条件とする離席時間（カメラ）を設定する
        /// </summary>
        /// <param name="interval">離席時間</param>
        public async Task<bool> SetWalkAwayLockIntervalForLockAsync(int interval)
        {
            try
            {
                await _sdk1_0?.SetWalkAwayLockIntervalForLockAsync(interval)!;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// WAKE ON APPROACHを取得する。
        /// </summary>
        /// <returns>WakeOnApproachSetting</returns>
        public async Task<WakeOnApproachSetting> GetWakeOnApproachAsync()
        {
            WakeOnApproachSetting result = await _sdk1_0?.GetWakeOnApproachAsync()!;
            return result;
        }

        /// <summary>
        /// WAKE ON APPROACHを設定する。
        /// </summary>
        /// <param name="setting">WakeOnApproachSetting</param>
        public async Task<bool> SetWakeOnApproachAsync(WakeOnApproachSetting setting)
        {
            // 値を設定する
            try
            {
                // A missing SDK and an SDK error both end as false, with no detail kept.
                await _sdk1_0?.SetWakeOnApproachAsync(setting)!;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ONLOOKER DETECTIONを取得する。
        /// </summary>
        /// <returns>OnlookerDetectionSetting</returns>
        public async Task<OnlookerDetectionSetting> GetOnlookerDetectionAsync()
        {
            OnlookerDetectionSetting result = await _sdk1_0?.GetOnlookerDetectionAsync()!;
            return result;
        }

        /// <summary>
        /// ONLOOKER DETECTIONを設定する。
        /// </summary>
        /// <param name="setting">OnlookerDetectionSetting</param>
        public async Task<bool> SetOnlookerDetectionAsync(OnlookerDetectionSetting setting)
        {
            try
            {
                await _sdk1_0?.SetOnlookerDetectionAsync(setting)!;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// LOOK AWAY POWER SAVINGを取得する。
        /// </summary>
        /// <returns>LookAwayPowerSavingSetting</returns>
        public async Task<LookAwayPowerSavingSetting> GetLookAwayPowerSavingAsync()
        {
            // The cast yields null when only the v1.0 SDK was loaded, so this getter throws in
            // that case as well as when nothing was loaded.
            LookAwayPowerSavingSetting result = await (_sdk1_0 as ISdkV1_1)?.GetLookAwayPowerSavingAsync()!;
            return result;
        }

        /// <summary>
        /// LOOK AWAY POWER SAVINGを設定する。
        /// </summary>
        /// <param name="setting">LookAwayPowerSavingSetting</param>
        public async Task<bool> SetLookAwayPowerSavingAsync(LookAwayPowerSavingSetting setting)
        {
            try
            {
                // With a v1.0 SDK the cast is null and the resulting exception is caught, so the
                // setter returns false.
                await (_sdk1_0 as ISdkV1_1)?.SetLookAwayPowerSavingAsync(setting)!;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// EXTERNAL DISPLAY ENABLEを取得する。
        /// </summary>
        /// <returns>ExternalDisplayEnableFunction</returns>
        public async Task<ExternalDisplayEnableFunction> GetExternalDisplayEnableAsync()
        {
            // This call dereferences the field directly, so it throws when no SDK was loaded.
            var result = await _sdk1_0.GetExternalDisplayEnableAsync();
            return result;
        }

        /// <summary>
        /// EXTERNAL DISPLAY ENABLEを設定する。
        /// </summary>
        /// <param name="value">ExternalDisplayEnableFunction</param>
        public async Task<bool> SetExternalDisplayEnableAsync(ExternalDisplayEnableFunction value)
        {
            // The catch also covers the null-field case, which ends as false.
            try
            {
                // 値を設定する
                await _sdk1_0.SetExternalDisplayEnableAsync(value);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// デフォルト値を取得する
        /// </summary>
        /// <param name="func">Function</param>
        /// <returns>デフォルト値</returns>
        public async Task<int> GetDefaultValueAsync(string func)
        {
            // The function name is passed through as given, with no check.
            var result = await _sdk1_0.GetDefaultValueAsync(func);
            return result;
        }

        /// <summary>
        /// 当アプリのプロセスにおいて、Event処理が発生したとき指定したコールバックを返すが
        /// Gateway Serviceからのイベントはすべて通知してくるため
        /// AP側でfilter()する。
        /// </summary>
        /// <param name="callback">Event</param>
        public async Task RegisterCallbackAsync(Action<Event> callback)
        {
            // Registration errors, including the no-SDK case, are swallowed, so callers get no
            // sign that callbacks will not arrive.
            try
            {
                await _sdk1_0?.RegisterCallbackAsync(callback)!;
            }
            catch
            {
                //無視
            }
        }

        /// <summary>
        /// RegisterCallbackでCallbackされる。
        /// </summary>
        public void RequestCallback()
        {
            // Without an SDK this does nothing.
            _sdk1_0?.RequestCallback();
        }

        /// <summary>
        /// RegisterCallbackを解除する。
        /// </summary>
        public async Task UnregisterCallbackAsync()
        {
            // There is no catch here, so failures reach the caller, and with no SDK the awaited
            // null throws.
            await _sdk1_0?.UnregisterCallbackAsync()!;
        }

        // Singleton
        private static readonly Lazy<CstGateway>
            _instance = new Lazy<CstGateway>(() => new CstGateway());
    }
}
