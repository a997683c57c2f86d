// Stand-in for the vendor's Cst gateway SDK (CstGatewaySdk.dll), which CstGateway loads by reflection from
// Lorvolin\Cst under Program Files. Keeps each setting in memory, starting at its default.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lorvolin.Cst.CstGatewaySdk_Interface;
using Lorvolin.Cst.CstGatewaySdk_Interface.Exceptions;

namespace Lorvolin.Cst.Gateway.CstGatewaySdk
{
    public class SdkVersion
    {
        public int GetMajor() => 1;
    }

    public class SdkV1_1 : ISdkV1_1
    {
        private const string Interval = "WalkAwayLockIntervalForLock";
        private const string ExternalDisplay = "ExternalDisplayEnable";

        private static readonly Dictionary<string, int> Defaults = new Dictionary<string, int>
        {
            { nameof(Function.Wal), (int)WalkAwayLockSetting.Off },
            { Interval, 30000 },
            { nameof(Function.Woa), (int)WakeOnApproachSetting.Off },
            { nameof(Function.Ibs), (int)OnlookerDetectionSetting.Off },
            { nameof(Function.Laps), (int)LookAwayPowerSavingSetting.Off },
            { ExternalDisplay, (int)(ExternalDisplayEnableFunction.WAL | ExternalDisplayEnableFunction.WOA | ExternalDisplayEnableFunction.OLD | ExternalDisplayEnableFunction.LAPS) },
        };

        private readonly Dictionary<string, int> _values = new Dictionary<string, int>(Defaults);
        private Action<Event> _callback;

        private async Task Write(string name, int value)
        {
            _values[name] = value;
            RequestCallback();
        }

        public async Task<bool> GetFuncAvailabilityAsync(string funcName) => Enum.IsDefined(typeof(Function), funcName);

        public async Task<WalkAwayLockSetting> GetWalkAwayLockAsync() => (WalkAwayLockSetting)_values[nameof(Function.Wal)];

        public Task SetWalkAwayLockAsync(WalkAwayLockSetting setting) => Write(nameof(Function.Wal), (int)setting);

        public async Task<int> GetWalkAwayLockIntervalForLockAsync() => _values[Interval];

        public Task SetWalkAwayLockIntervalForLockAsync(int interval) => Write(Interval, interval);

        public async Task<WakeOnApproachSetting> GetWakeOnApproachAsync() => (WakeOnApproachSetting)_values[nameof(Function.Woa)];

        public Task SetWakeOnApproachAsync(WakeOnApproachSetting setting) => Write(nameof(Function.Woa), (int)setting);

        public async Task<OnlookerDetectionSetting> GetOnlookerDetectionAsync() => (OnlookerDetectionSetting)_values[nameof(Function.Ibs)];

        public Task SetOnlookerDetectionAsync(OnlookerDetectionSetting setting) => Write(nameof(Function.Ibs), (int)setting);

        public async Task<LookAwayPowerSavingSetting> GetLookAwayPowerSavingAsync() => (LookAwayPowerSavingSetting)_values[nameof(Function.Laps)];

        public Task SetLookAwayPowerSavingAsync(LookAwayPowerSavingSetting setting) => Write(nameof(Function.Laps), (int)setting);

        public async Task<ExternalDisplayEnableFunction> GetExternalDisplayEnableAsync() => (ExternalDisplayEnableFunction)_values[ExternalDisplay];

        public Task SetExternalDisplayEnableAsync(ExternalDisplayEnableFunction value) => Write(ExternalDisplay, (int)value);

        public async Task<int> GetDefaultValueAsync(string funcName) =>
            Defaults.TryGetValue(funcName, out int value) ? value : throw new CstGatewaySdkException(funcName);

        public async Task RegisterCallbackAsync(Action<Event> callback) => _callback = callback;

        public void RequestCallback() => _callback?.Invoke(new Event());

        public async Task UnregisterCallbackAsync() => _callback = null;
    }
}
