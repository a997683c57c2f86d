using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lorvolin.BasicUi;
using Lorvolin.BasicUi.Model;
using Dashboard;


using static System.GC;
using Lorvolin.BasicUi.Commons;
using Lorvolin.BasicUi.WpfUtilities.Primitives.Models;
using Lorvolin.BasicUi.WpfUtilities.Adapters;
using Lorvolin.BasicUi.WpfUtilities.Primitives;
using Lorvolin.BasicUi.IoCs;
using Lorvolin.BasicUi.WpfUtilities;
using Lorvolin.BasicUi.WpfUtilities.Converters;

namespace Ui0034 {
    public partial class UserControlUI: UserControl {
        private bool _bloaded = false;
        private ICommonControl _CommonCtrl;

        public bool LoadedSuccess {
            get { return _bloaded; }
        }

        private event SettingChangedEventHandler _SettingChangedEvent;

        public UserControlUI(ICommonControl aCommonCtrl) {
            this.InitializeComponent();

            // You must load the dashboard information.
            //   Please call the Load method first, to create your dashboard control.
            if (aCommonCtrl == null) {
                return;
            }

            this._CommonCtrl = aCommonCtrl;
            //
            // When you use the WPF, you can use the DataContext.
            //Load Global data context.
            //    Your dashboard data context.
            DashboardDateContext dashboardContext = _CommonCtrl.GetDashboardDataContext();
            this.DataContext = dashboardContext;

            RestoreDefault();


            this._bloaded = true;
        }


        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent) {
            _SettingChangedEvent = aSettingChangedEvent;
        }


        public bool RestoreDefault() {
            return true;
        }


        public bool IsDefault() {
            return true;
        }



        public bool ImportSettings(object targetResource) {
            //not supported, Should return false.
            return false;
        }


        public bool ExportSettings(object targetResource) {
            //not supported, Should return false.
            return false;
        }



    }
}
