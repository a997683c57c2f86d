/*
 * Decides whether one dashboard item is shown, collapsed or greyed out, and lets administrators
 * see and use every item. The constructor turns the item's setting into stored visibility and
 * enabled values, then subscribes to the shared context's property changes. When the shared
 * administrator flag changes, the item re-announces both computed properties so bindings re-read
 * them. When an import is signalled, the item finds itself by path in the shared visibility list
 * and takes that entry's setting as its selection.
 */
using System.Windows;
using System.ComponentModel;

namespace Dashboard
{
    public class UIItemDataContext : INotifyPropertyChanged
    {
        private bool _Administrator;
        private Visibility _ItemVisibility;
        private bool _ItemEnabled = true;
        private int _ItemSelected;
        private DashboardDateContext _commonContext;

        private string _UIItemPath;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The administrator flag is read once here, and later changes arrive through the handler
        /// below.
        /// </summary>
        public UIItemDataContext(ref DashboardDateContext aDashboardDateContext, VisibilitySetting aVisibilitySetting, string aUIItemPath)
        {
            _Administrator = aDashboardDateContext.DisplayAdminSetting;
            _UIItemPath = aUIItemPath;

            // A setting outside these three cases leaves visibility at Visible, the enum's
            // default, and enabled at true, so the item shows as usable.
            switch (aVisibilitySetting)
            {
                case VisibilitySetting.Show:
                    _ItemVisibility = Visibility.Visible;
                    _ItemEnabled = true;
                    break;
                case VisibilitySetting.Hide:
                    _ItemVisibility = Visibility.Collapsed;
                    _ItemEnabled = false;
                    break;
                case VisibilitySetting.Grayout:
                    _ItemVisibility = Visibility.Visible;
                    _ItemEnabled = false;
                    break;
            }

            _commonContext = aDashboardDateContext;
            // The shared context's event keeps a reference to this object for as long as that
            // context lives.
            _commonContext.PropertyChanged += new PropertyChangedEventHandler(CommonStyle_PropertyChanged);
        }
        private void CommonStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayAdminSetting")
            {
                Administrator = _commonContext.DisplayAdminSetting;
            }
            if (e.PropertyName == "ImportSetting")
            {
                // Only a true ImportSetting starts the lookup, and a change back to false does
                // nothing here.
                if (_commonContext.ImportSetting)
                {
                    foreach (UIItemVisibilityInfo lTemp in _commonContext._UIItemVisibilityInfoList)
                    {
                        // Every entry is checked without a break, so if two entries share this
                        // path the last one wins. For example, Hide followed by Grayout for the
                        // same path leaves the Grayout value.
                        if (_UIItemPath == lTemp.UiItemPath)
                        {
                            // Stores the setting's numeric value. An import leaves the stored
                            // visibility and enabled fields unchanged.
                            ItemSelected = (int)lTemp.Setting;
                        }
                    }

                }
            }
        }

        public bool Administrator
        {
            get { return _Administrator; }
            // Raises changes for the two computed properties rather than for itself, because their
            // getters depend on this flag.
            set
            {
                _Administrator = value;
                OnPropertyChanged("ItemVisibility");
                OnPropertyChanged("ItemEnabled");
            }
        }

        public Visibility ItemVisibility
        {
            get
            {
                // Administrators always get Visible, whatever the item's own setting is.
                if (Administrator)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return _ItemVisibility;
                }
            }
            set
            {
                _ItemVisibility = value;
            }
        }

        public int ItemSelected
        {
            get { return _ItemSelected; }
            set
            {
                _ItemSelected = value;
                OnPropertyChanged("ItemSelected");
            }
        }

        public bool ItemEnabled
        {
            get
            {
                if (Administrator)
                {
                    return true;
                }
                else
                {
                    return _ItemEnabled;
                }
            }
            set { _ItemEnabled = value; }
        }

        public string UIItemPath
        {
            get { return _UIItemPath; }
            set { _UIItemPath = value; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }


}
