/*
 * Holds the digitizer section's display state as bindable properties: visibility, whether enabling
 * is supported, the enabled flag, a supported-mode value, the current mode and whether the mode
 * selector can be used. Each setter stores the value and then raises PropertyChanged with the
 * property's name, so bound controls re-read it. The event is raised even when the new value
 * equals the old one. Only enable and modeSelectorAvailable start true; the rest start false or
 * zero.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;

namespace Ui0048
{
    public class DigitizerViewModel : INotifyPropertyChanged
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
        /// Raises PropertyChanged for the given name and does nothing when no handler is attached.
        /// Callers always pass the name explicitly, so the caller-name default is not used.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyNane = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyNane));
            }
        }

        private bool _supportEnable;
        public bool supportEnable
        {
            get => _supportEnable;
            set
            {
                _supportEnable = value;
                NotifyPropertyChanged("supportEnable");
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

        /// <summary>
        /// Backing field for modeSelectorAvailable, so a new instance reports the selector as
        /// available.
        /// </summary>
        private bool _currentModeIsValid = true;
        public bool modeSelectorAvailable
        {
            get => _currentModeIsValid;
            set
            {
                _currentModeIsValid = value;
                NotifyPropertyChanged("modeSelectorAvailable");
            }
        }
    }
}
