/*
 * A WPF control for one main-menu button that builds its own sub-item list view from the same
 * ICommonControl. Clicks on its button, on any sub item and on the sub-item menu are passed
 * outward through three events. A null CommonCtrl leaves the control with no data context, a null
 * MainItemDllName and LoadedSuccess false. LoadedSuccess matches the list view's result.
 */
using System.Windows;
using System.Windows.Controls;


namespace Dashboard
{
    /// <summary>
    /// UserControlMainItem.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControlMainItem : UserControl
    {
        public delegate void ButtonClickedEventHandler(object sender, RoutedEventArgs e);
        public event ButtonClickedEventHandler MainItem_ClickedEvent;
        public event ButtonClickedEventHandler SubItem_ClickedEvent;
        public event ButtonClickedEventHandler SubItemList_ClickedEvent;

        /// <summary>
        /// False until the list view reports that it placed at least one sub item.
        /// </summary>
        private bool _bloaded;
        private ICommonControl _CommonCtrl;
        private UserControlSubItemListView _SubItemListView;
        public string MainItemDllName;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="CommonCtrl">共通制御処理クラスのポインタ</param>
        public UserControlMainItem(ICommonControl CommonCtrl)
        {
            InitializeComponent();

            // An early return leaves _SubItemListView null, so SubItemListView returns null for
            // this instance.
            if (CommonCtrl == null)
            {
                return;
            }
            _CommonCtrl = CommonCtrl;

            DataContext = _CommonCtrl.GetDashboardDataContext(); ;

            MainItemButton.DataContext = _CommonCtrl.GetItemButtonDataContext();
            MainItemButton.Content = _CommonCtrl.ItemName();

            // Assumes Items() returns an InfoXmlSerializerMiItemModel. Any other type throws
            // InvalidCastException out of the constructor.
            MainItemDllName = ((InfoXmlSerializerMiItemModel)_CommonCtrl.Items()).Name;  

            // The list view reads the SiItems of the same main-item model, so it must be built
            // after _CommonCtrl is set.
            _SubItemListView = new UserControlSubItemListView(_CommonCtrl);
            // The sub item that raised the click stays the sender, so handlers receive the
            // UserControlSubItem itself.
            _SubItemListView.SubItem_ClickedEvent += new UserControlSubItemListView.ButtonClickedEventHandler(SubItem_Clicked);
            // The list view is passed on as the sender of menu open and close notices.
            _SubItemListView.SubItemList_ClickedEvent += (s, e) =>
            {
                if (SubItemList_ClickedEvent != null)
                {
                   SubItemList_ClickedEvent(s, e);
                }
            };

            if (_SubItemListView.LoadedSuccess)
            {
                _bloaded = true;
            }
            else
            {
                _bloaded = false;
            }
        }

        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }

        public UserControl SubItemListView
        {
            get { return (UserControl)_SubItemListView; }
        }

        #region パブリックメソッド
        /// <summary>
        /// 選択状態の変更
        /// </summary>
        /// <param name="bSelected">選択状態</param>
        public void Selected(bool bSelected)
        {
            MainItemButton.Selected = bSelected;
        }

        /// <summary>
        /// MainItemクリック時呼び出し
        /// </summary>
        public void MainItemButton_PseudoClicked()
        {
            // Raised with null event args, so handlers of MainItem_ClickedEvent must accept a null
            // e.
            if (MainItem_ClickedEvent != null)
            {
                MainItem_ClickedEvent(this, null);
            }
        }
        #endregion

        #region イベント関連処理

        /// <summary>
        /// MainItemクリック時イベント
        /// </summary>
        /// <param name="sender">クリックされたMainItemオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void MainItemButton_Clicked(object sender, RoutedEventArgs e)
        {
            if (MainItem_ClickedEvent != null)
            {
                // The sender is this control rather than the inner button, so real clicks and
                // pseudo clicks look the same to handlers.
                MainItem_ClickedEvent(this, e);
            }
        }

        /// <summary>
        /// SubItemクリック時イベント
        /// </summary>
        /// <param name="sender">クリックされたSubItemオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void SubItem_Clicked(object sender, RoutedEventArgs e)
        {
            if (SubItem_ClickedEvent != null)
            {
                SubItem_ClickedEvent(sender, e);
            }
        }
        #endregion

    }
}
