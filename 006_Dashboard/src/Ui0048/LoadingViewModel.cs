/*
 * Holds the visibility of a loading indicator as a WPF Visibility value. It starts Collapsed, so
 * nothing shows until a caller sets it, and the setter raises PropertyChanged so the bound element
 * appears or hides.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Ui0048
{
    public class LoadingViewModel : INotifyPropertyChanged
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
