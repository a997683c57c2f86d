/*
 * Base of the Wi-Fi band panels (UserControlUI_V5): the load flag, the settings-changed handler
 * the host hands in and the panel raises, and the plugin calls the host makes.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Dashboard;

namespace Ui0029
{
    public class UserControlUI : UserControl
    {
        protected bool _bloaded = false;

        // set by SetSettingChangedEvent, raised by the derived panel
        protected SettingChangedEventHandler _SettingChangedEvent;

        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        public bool RestoreDefault()
        {
            return true;
        }

        public bool IsDefault()
        {
            return false;
        }

        public bool ImportSettings(object targetResource)
        {
            //not supported, Should return false.
            return false;
        }

        public bool ExportSettings(object targetResource)
        {
            //not supported, Should return false.
            return false;
        }
    }

    // true when the bound value reads as the parameter (a radio button's mode)
    public class ValueToCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == (string)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
