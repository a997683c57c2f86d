/*
 * Builds one main menu item from its XML entry. The constructor first runs CommonControl.Load,
 * which looks up the item's display name and icon and creates the button data context. Only when
 * Load succeeds does it read ItemName and create the UserControlMainItem, which becomes
 * DLLInfo.Panel if that control reports a successful load. Load catches every exception, so a bad
 * entry leaves the item uninitialized.
 */
using Dashboard.Properties;
using System;
using System.Windows;

namespace Dashboard
{
    public class MiItems : BaseItems
    {
        public MiItems(InfoXmlSerializerMiItemModel mi, ref DashboardDateContext GlobalDataContext) : base()
        {
            CommonControl control = new CommonControl(mi);

            // Initialized records the Load result; when it is false, ItemName and Panel stay
            // unset.
            DLLInfo.Initialized = control.Load(ref GlobalDataContext);

            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = control.ItemName();

                _Control = new UserControlMainItem(control);

                if (_Control.LoadedSuccess) DLLInfo.Panel = _Control;
            }
        }

        private UserControlMainItem _Control;

        public class CommonControl : ICommonControl
        {
            public CommonControl(InfoXmlSerializerMiItemModel mi) : base()
            {
                _Items = mi;
            }

            public bool Load(ref DashboardDateContext aDashboardDataContext)
            {
                _DashboardDataContext = aDashboardDataContext;

                try
                {
                    string ControlName = _Items.Name;

                    // The key is the upper-cased Name plus _ItemName, e.g. Name "Setting" looks up
                    // "SETTING_ItemName". A null Name throws here, and Load returns false.
                    _ItemName = Resources.ResourceManager.GetString($"{ControlName.ToUpper()}_ItemName");

                    _ItemButtonDataContext = new ItemButtonDataCotext(_ItemName, ref aDashboardDataContext, ListViewType.MAIN);

                    // An icon missing from IconDic falls back to a fixed glyph, but a missing
                    // IconDic itself throws and fails Load.
                    string iconString = (string)((ResourceDictionary)Application.Current.Resources["IconDic"])[ControlName] ?? "\uE905";

                    _ItemButtonDataContext.AddDataContextPerSkin(iconString);

                    return true;
                }
                catch (Exception)
                {
                    // Ignore  
                }

                return false;
            }

            public object Items() => _Items;

            public string ItemName() => _ItemName;
            public DashboardDateContext GetDashboardDataContext() => _DashboardDataContext;
            public ItemButtonDataCotext GetItemButtonDataContext() => _ItemButtonDataContext;

            private InfoXmlSerializerMiItemModel _Items;
            private string _ItemName = default;
            private ItemButtonDataCotext _ItemButtonDataContext;
            private DashboardDateContext _DashboardDataContext;
        }
    }
}
