/*
 * Holds bindable state for the combined touch and pen input selector: enabled and available flags,
 * a WPF Visibility, and supported, current and available mode values. Each setter stores its value
 * and raises PropertyChanged with the property name so bound controls refresh. The selector starts
 * enabled and available but Collapsed, so it stays hidden until a caller sets visibility.
 * IsSupport tests a mode against the stored supported value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Ui0048
{
    public class InputSelectorTouchAndMppViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyNane = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyNane));
            }
        }

        private bool _enable = true;
        public bool enable
        {
            get => _enable;
            set
            {
                _enable = value;
                NotifyPropertyChanged("enable");
            }
        }

        private bool _available = true;
        public bool available
        {
            get => _available;
            set
            {
                _available = value;
                NotifyPropertyChanged("available");
            }
        }

        private Visibility _visibility = Visibility.Collapsed;
        public Visibility visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                NotifyPropertyChanged("visibility");
            }
        }

        private uint _supportMode;
        public uint supportMode
        {
            get => _supportMode;
            set
            {
                _supportMode = value;
                NotifyPropertyChanged("supportMode");
            }
        }

        private uint _currentMode;
        public uint currentMode
        {
            get => _currentMode;
            set
            {
                _currentMode = value;
                NotifyPropertyChanged("currentMode");
            }
        }

        private uint _availableMode;
        public uint availableMode
        {
            get => _availableMode;
            set
            {
                _availableMode = value;
                NotifyPropertyChanged("availableMode");
            }
        }

        /// <summary>
        /// Bitwise test that returns true when any bit is shared. For example, with supportMode 3,
        /// mode 6 gives 2 and returns true, while mode 4 gives 0 and returns false.
        /// </summary>
        public bool IsSupport(uint mode)
        {
            return (_supportMode & mode) != 0;
        }
    }
}
