/*
 * Base control for dashboard setting pages whose virtual members give neutral defaults (already
 * default, restore succeeds, import and export fail) for derived pages to override. A handler
 * passed to SetSettingChangedEvent is kept and raised through CallSettingChangedEventHandler.
 */
using System.Windows;
using System.Windows.Controls;
using Dashboard;

using System.Xml.Serialization;

namespace Ui0048
{
	public class UserControlUIBase : UserControl
	{

        /// <summary>
        /// Stays false unless a derived class sets it; read back through LoadedSuccess.
        /// </summary>
        protected bool _bloaded;
        public UserControlUIBase()
        { }

        public UserControlUIBase(ICommonControl aCommonCtrl)
        { }

        public bool LoadedSuccess
        {
            get
            {
                return _bloaded;
            }
        }

        private event SettingChangedEventHandler _SettingChangedEvent;
        public virtual void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }
        public virtual bool RestoreDefault()
        {
            return true;
        }

        public virtual bool IsDefault()
        {
            return true;
        }
        public virtual bool ImportSettings(object targetResource)
        {
            return false;
        }
        public virtual bool ExportSettings(object targetResource)
        {
            return false;
        }

        protected void CallSettingChangedEventHandler(object obj, RoutedEventArgs e)
        {
            // Does nothing when no handler was passed in.
            if (_SettingChangedEvent != null)
            {
                _SettingChangedEvent(obj, e);
            }
        }
    }
}
