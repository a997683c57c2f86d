using System.Windows;
using System.Windows.Controls;
using Dashboard;

namespace Ui0072
{
    // Control XAML
    public partial class UserControlUI : UserControl
    {
        public bool LoadedSuccess { get; private set; }

        // Constructor
        // dashboardDC	[in]:	Dashboard data context
        public UserControlUI(DashboardDateContext dashboardDC, Ui0072ViewModel vm)
        {
            if (dashboardDC == null)
            {
                return;
            }

            CustomDataContext customDataContext = new CustomDataContext(dashboardDC, vm);
            customDataContext.vm.UpdateStateOfRestoreDefaultButton = () => _settingChangedEvent?.Invoke(this, null);
            DataContext = customDataContext;

            InitializeComponent();

            LoadedSuccess = vm.IsLoaded;
        }

        // Add the event handler to be called the other controls value changed on this control. 
        // aSettingChangedEvent[in]:  delegate method
        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _settingChangedEvent = aSettingChangedEvent;
        }

        //  Settings file import
        public bool ImportSettings(object targetResource)
        {
            return false;
        }

        //  Export configuration file
        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        private event SettingChangedEventHandler _settingChangedEvent = null;  //  Notify the other controls on control value changed.
    }

}                       // End of namespace
