/*
 * Panel code-behind for the fan-mode item: it wraps the dashboard context and the view model in
 * one DataContext and connects the view model's update hook to the settings-changed handler that
 * PluginDLL supplies later.
 */
using Dashboard;
using System.Windows;
using System.Windows.Controls;

namespace Ui0069
{
    public partial class UserControlUI : UserControl
    {
        private event SettingChangedEventHandler _settingChangedEvent;
        public bool LoadedSuccess { get; private set; }

        public UserControlUI(DashboardDateContext dashboardDC, Ui0069ViewModel vm)
        {
            if(dashboardDC == null)
            {
                // A null context returns before InitializeComponent, which leaves LoadedSuccess
                // false.
                return;
            }

            var ctx = new CustomDataContext(dashboardDC, vm);
            // The lambda reads _settingChangedEvent each time it runs, so a handler set later
            // through SetSettingChangedEvent is still reached.
            ctx.vm.UpdateStateOfRestoreDefaultButton = () => _settingChangedEvent?.Invoke(this, null);
            DataContext = ctx;

            InitializeComponent();
            LoadedSuccess = vm.IsLoaded;
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _settingChangedEvent = aSettingChangedEvent;
        }

        public bool ImportSettings(object targetResource)
        {
            return false;
        }

        public bool ExportSettings(object targetResource)
        {
            return false;
        }
    }
}
