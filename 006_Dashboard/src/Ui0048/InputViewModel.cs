/*
 * Holds bindable input-mode state for one input section: visibility, the enabled flag, and three
 * mode values (supported, current and available). Every setter stores its value and raises
 * PropertyChanged under the property's name, so the bound screen refreshes. IsSupport checks a
 * requested mode against the stored supported value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ui0048
{
    public class InputViewModel : INotifyPropertyChanged
    {
        private bool _visibility;
        public bool visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                NotifyPropertyChanged("visibility");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Sends PropertyChanged to any subscribers; nothing happens when none are attached.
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
        /// True when mode shares at least one bit with supportMode. For example, with supportMode
        /// 5, mode 4 gives 4 (true) and mode 2 gives 0 (false); mode 0 always gives false.
        /// </summary>
        public bool IsSupport(uint mode)
        {
            return (_supportMode & mode) != 0;
        }
    }
}
