/*
 * Holds a single bindable Visibility for its section. It starts Collapsed, so the section is
 * hidden by default. Setting it stores the value and raises PropertyChanged, even when the value
 * is unchanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Ui0048
{
    public class MicrosoftPenProtocolPowerSavingViewModel : INotifyPropertyChanged
    {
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

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyNane = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyNane));
            }
        }
    }
}
