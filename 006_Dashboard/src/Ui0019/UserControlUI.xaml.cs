using System.Windows;
using System.Windows.Controls;
using Dashboard;

namespace Ui0019
{
    public partial class UserControlUI : UserControl
    {
        ICommonControl _CommonCtrl;

        public bool LoadedSuccess { get; private set; } // load完了したか

        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
                return;

            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            LoadedSuccess = true; // Load完了
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }
        private event SettingChangedEventHandler _SettingChangedEvent = null;

        public bool RestoreDefault()
        {
            // return true if restored
            return true;
        }
        public bool IsDefault()
        {
            // return true if default
            return true;
        }

        public bool ImportSettings(object targetResource)
        {
            // DO NOT IMPLETMENT SINCE WE'RE NOT SUPPORTING THIS FUNCTION
            return false;
        }

        public bool ExportSettings(object targetResource)
        {
            // DO NOT IMPLETMENT SINCE WE'RE NOT SUPPORTING THIS FUNCTION
            return false;
        }
    }
}
