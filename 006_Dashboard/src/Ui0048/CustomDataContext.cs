/*
 * Holds the bindable state for the panel. CustomDataContext wraps the dashboard context it
 * receives and creates one instance of each view model. UserControlViewModel and TouchViewModel
 * store simple fields behind properties that raise PropertyChanged on every assignment.
 * TouchModeSelectorControl reads inputmode from this object through its DataContext to decide
 * digitizer support, so this object has to be assigned before ModelId is set.
 */
using Dashboard;
using System;
using System.ComponentModel;

namespace Ui0048
{
    /// <summary>
    /// Each view model is created once, together with this object. Their properties have private
    /// setters that nothing here calls, so bindings to, say, touchpanel keep pointing at the same
    /// instance for the object's lifetime.
    /// </summary>
    public class CustomDataContext
    {
        private DashboardDateContext _dashboard = null;
        private UserControlViewModel _usercontrol = new UserControlViewModel();
        private TouchViewModel _touchpanel = new TouchViewModel();
        private DigitizerViewModel _digitizer = new DigitizerViewModel();
        /// <summary>
        /// The control reads this instance for digitizer support when it picks its message table.
        /// Replacing it after that would not re-pick the table.
        /// </summary>
        private InputViewModel _inputmode = new InputViewModel();
        private LoadingViewModel _loading = new LoadingViewModel();
        private MicrosoftPenProtocolPowerSavingViewModel _mpppowersaving = new MicrosoftPenProtocolPowerSavingViewModel();
        private InputSelectorTouchAndMppViewModel _inputSelectorTouchAndMpp = new InputSelectorTouchAndMppViewModel();

        /// <summary>
        /// Only the dashboard context comes from outside. It is stored as given, and null is not
        /// rejected.
        /// </summary>
        public CustomDataContext(DashboardDateContext context)
        {
            this._dashboard = context;
        }

        public DashboardDateContext dashboard
        {
            get => _dashboard;
            private set => _dashboard = value;
        }
        public UserControlViewModel usercontrol
        {
            get => _usercontrol;
            private set => _usercontrol = value;
        }
        public TouchViewModel touchpanel
        {
            get => _touchpanel;
            private set => _touchpanel = value;
        }
        public DigitizerViewModel digitizer
        {
            get => _digitizer;
            private set => _digitizer = value;
        }
        public InputViewModel inputmode
        {
            get => _inputmode;
            private set => _inputmode = value;
        }
        public LoadingViewModel loading
        {
            get => _loading;
            private set => _loading = value;
        }
        public MicrosoftPenProtocolPowerSavingViewModel mpppowersaving
        {
            get => _mpppowersaving;
            private set => _mpppowersaving = value;
        }
        public InputSelectorTouchAndMppViewModel inputSelectorTouchAndMpp
        {
            get => _inputSelectorTouchAndMpp;
            private set => _inputSelectorTouchAndMpp = value;
        }
    }

    // タッチパネル設定
    public class UserControlViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter below passes its property name explicitly, so the CallerMemberName default
        /// is not relied on. Keep each string equal to its property name, or bound elements will
        /// not refresh.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyNane = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyNane));
            }
        }


        /// <summary>
        /// Starts true, so a new panel is enabled until a caller sets it otherwise.
        /// </summary>
        private bool _enable = true;

        public UserControlViewModel()
        {
        }


        public bool enable
        {
            get
            {
                return _enable;
            }

            set
            {
                _enable = value;
                // Raised on every assignment, even when the value does not change, so bound
                // targets re-read it each time.
                NotifyPropertyChanged("enable");
            }
        }
    }
    // タッチパネル
    public class TouchViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyNane = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyNane));
            }
        }


        /// <summary>
        /// A new TouchViewModel starts hidden, with every support flag false, enable and
        /// modeSelectorAvailable true, and all mode and state numbers 0.
        /// </summary>
        private bool _visibility = false;

        private bool _supportEnable = false;
        private bool _enable = true;


        private bool _modeSelectorAvailable = true;

        /// <summary>
        /// supportMode and currentMode are plain uint values here, and nothing in this class checks
        /// one against the other.
        /// </summary>
        private uint _supportMode = 0;
        private uint _currentMode = 0;
        private bool _supportDisplay = false;
        private bool _currentDisplay = false;
        private bool _supportDisable = false;

        // オートドック
        private bool _supportDock = false;
        private bool _currentDock = false;

        // Windowsボタン
        private bool _supportWindowsButton = false;
        private uint _currentWindowsButtonMode = 0;

        // Microsoft Pen Protocol State
        private bool _supportMicrosoftPenProtocolState = false;
        private uint _currentMicrosoftPenProtocolState = 0;

        public TouchViewModel()
        {
        }

        public bool visibility
        {
            get { return _visibility; }
            set { _visibility = value; NotifyPropertyChanged("visibility"); }
        }


        public bool supportEnable
        {
            get { return _supportEnable; }
            set { _supportEnable = value; NotifyPropertyChanged("supportEnable"); }
        }

        public bool enable
        {
            get { return _enable; }
            set { _enable = value; NotifyPropertyChanged("enable"); }
        }
        public uint supportMode
        {
            get { return _supportMode; }
            set { _supportMode = value; NotifyPropertyChanged("supportMode"); }
        }
        public uint currentMode
        {
            get { return _currentMode; }
            // As in every setter here, the field is stored before the notification is raised, so
            // handlers already see the new value when they read the property.
            set { _currentMode = value; NotifyPropertyChanged("currentMode"); }
        }

        public bool modeSelectorAvailable
        {
            get { return _modeSelectorAvailable; }
            set { _modeSelectorAvailable = value; NotifyPropertyChanged("modeSelectorAvailable"); }
        }
        public bool supportDisplay
        {
            get { return _supportDisplay; }
            set { _supportDisplay = value; NotifyPropertyChanged("supportDisplay"); }
        }
        public bool currentDisplay
        {
            get { return _currentDisplay; }
            set { _currentDisplay = value; NotifyPropertyChanged("currentDisplay"); }
        }
        public bool supportDisable
        {
            get { return _supportDisable; }
            set { _supportDisable = value; NotifyPropertyChanged("supportDisable"); }
        }

        // オートドック
        public bool supportDock
        {
            get { return _supportDock; }
            set { _supportDock = value; NotifyPropertyChanged("supportDock"); }
        }
        public bool currentDock
        {
            get { return _currentDock; }
            set { _currentDock = value; NotifyPropertyChanged("currentDock"); }
        }

        // Windowsボタン
        public bool supportWindowsButton
        {
            get { return _supportWindowsButton; }
            set { _supportWindowsButton = value; NotifyPropertyChanged("supportWindowsButton"); }
        }

        public uint currentWindowsButtonMode
        {
            get { return _currentWindowsButtonMode; }
            set { _currentWindowsButtonMode = value; NotifyPropertyChanged("currentWindowsButtonMode"); }
        }

        // Microsoft Pen Protocol State
        public bool supportMicrosoftPenProtocolState
        {
            get { return _supportMicrosoftPenProtocolState; }
            set { _supportMicrosoftPenProtocolState = value; NotifyPropertyChanged("supportMicrosoftPenProtocolState"); }
        }

        public uint currentMicrosoftPenProtocolState
        {
            get { return _currentMicrosoftPenProtocolState; }
            set { _currentMicrosoftPenProtocolState = value; NotifyPropertyChanged("currentMicrosoftPenProtocolState"); }
        }
    }
}
