/*
 * The panel's bindable state: the flags RefreshActivePenConfigUI sets, the mode shown, and
 * IsConfigurable, true while the pen is ready and no change is pending.
 */
using Dashboard;
using MvvmCommon;
using static Dashboard.ActivePenManager.APMgrLibDef;

namespace Ui0052
{
	public class CustomDataContext
	{
		public DashboardDateContext dashboard { get; }
		public ReactiveProperty<bool> IsSetting { get; } = new ReactiveProperty<bool>();
		public ReactiveProperty<bool> IsReady { get; } = new ReactiveProperty<bool>();
		public ReactiveProperty<bool> IsEnable { get; } = new ReactiveProperty<bool>();
		public ReactiveProperty<bool> HasLastMode { get; } = new ReactiveProperty<bool>();
		public ReactiveProperty<bool> HasDefaultMode { get; } = new ReactiveProperty<bool>();
		public ReactiveProperty<ActivePenConfig> CurrentConfig { get; } = new ReactiveProperty<ActivePenConfig>(new ActivePenConfig());
		public ReactiveProperty<bool> IsConfigurable { get; }

		public CustomDataContext(DashboardDateContext context)
		{
			dashboard = context;
			// IsReady already requires a cached default mode, which RestoreDefault and IsDefault use.
			IsConfigurable = IsReady.CombineLatest(IsSetting, (ready, setting) => ready && !setting).ToReactiveProperty();
		}
	}
}
