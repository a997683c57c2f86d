/*
 * A WPF control that lays out, one per grid row, the sub-item buttons of the main item returned by
 * ICommonControl.Items(). It keeps one of them selected. The menu button toggles an open state
 * that is pushed to every sub item, and each open or close raises SubItemList_ClickedEvent.
 * Sub-item clicks update the selection, close the menu and are passed on through
 * SubItem_ClickedEvent. SetSubItems also raises MaxSubItemButtonNum on the shared data context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Dashboard
{
    /// <summary>
    /// UserControlSubItemListView.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControlSubItemListView : UserControl
    {
        public delegate void ButtonClickedEventHandler(object sender, RoutedEventArgs e);
        public event ButtonClickedEventHandler SubItem_ClickedEvent;
        public event ButtonClickedEventHandler SubItemList_ClickedEvent;

        /// <summary>
        /// True only when SetSubItems placed at least one sub item.
        /// </summary>
        private bool _bloaded;
        private ICommonControl _CommonCtrl;
        private DashboardDateContext _DashboardDataContext;
        /// <summary>
        /// Holds only the plugin built most recently inside the SetSubItems loop.
        /// </summary>
        private IPlugin _TmpPlugin;
        /// <summary>
        /// The sub item currently marked as selected, or null before the first click.
        /// </summary>
        private UserControlSubItem _SelectedSubItem;
        private ItemButtonDataCotext _ItemButtonDataContext;

        private ItemsXML _SubItemsXML = new ItemsXML();
        private UserSettingXML UserSettingXMLManager = new UserSettingXML();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="CommonCtrl">共通制御処理クラスのポインタ</param>
        public UserControlSubItemListView(ICommonControl CommonCtrl)
        {
            InitializeComponent();

            if (CommonCtrl == null)
            {
                return;
            }
            _CommonCtrl = CommonCtrl;

            _DashboardDataContext = _CommonCtrl.GetDashboardDataContext();
            DataContext = _DashboardDataContext;

            // The button context is built with the menu title resource and ListViewType.SUB, and
            // it shares the dashboard data context by ref.
            _ItemButtonDataContext = new ItemButtonDataCotext(Dashboard.Properties.Resources.FRAMEWORK_MENU_TITLE, ref _DashboardDataContext, ListViewType.SUB);
            _ItemButtonDataContext.AddDataContextPerSkin("\uE91C", "\uE91B");
            MenuButton.DataContext = _ItemButtonDataContext;
            
            // Starts closed. No sub items exist yet and no handler can be attached during
            // construction, so this only sets the button state.
            SetOpenCloseMenu( MenuButton.Opened = false );

            if (SetSubItems())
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

        #region プライベートメソッド

        /// <summary>
        /// MainItemsに紐づくSubItemsの設定
        /// </summary>
        private bool SetSubItems()
        {
            //SIのボタンを縦に並べる数
            int tmpGridRow = 1;

            try
            {
                // An Items() result that is not an InfoXmlSerializerMiItemModel becomes null, and
                // the outer catch turns the failure into false.
                var ItemsXML = _CommonCtrl.Items() as InfoXmlSerializerMiItemModel;
                var SubItemList = ItemsXML.SiItems;

                foreach (InfoXmlSerializerSiItemModel _SubItem in SubItemList)
                {
                    try
                    {
                        var tmpDashboardDataContext = _CommonCtrl.GetDashboardDataContext();
                        // Each sub item gets its own SiItems plugin built with the current data
                        // context. A failure skips just that item.
                        _TmpPlugin = new SiItems(_SubItem, ref tmpDashboardDataContext);
                    
                        // Only plugins that initialized and produced a panel get a row. Others are
                        // dropped without a trace.
                        if (_TmpPlugin != null && _TmpPlugin.DLLInfo.Initialized && _TmpPlugin.DLLInfo.Panel != null)
                        {
                            // イベントの追加
                            ((UserControlSubItem)_TmpPlugin.DLLInfo.Panel).SubItem_ClickedEvent += new UserControlSubItem.ButtonClickedEventHandler(SubItem_Clicked);

                            //定義済SubItemボタン縦幅利用
                            RowDefinition MenuButtonHeight = new RowDefinition();
                            // Rows in the shared size group "SubItemButtonHeight" take a common
                            // height.
                            MenuButtonHeight.SharedSizeGroup = "SubItemButtonHeight";
                            GridSubItem.RowDefinitions.Add(MenuButtonHeight);

                            //ボタン配置
                            Grid.SetRow(_TmpPlugin.DLLInfo.Panel, tmpGridRow);
                            Grid.SetColumn(_TmpPlugin.DLLInfo.Panel, 0);
                            // Rows are numbered from 1, so three sub items land in rows 1, 2 and 3
                            // and leave tmpGridRow at 4.
                            tmpGridRow++;
                            
                            GridSubItem.Children.Add(_TmpPlugin.DLLInfo.Panel);

                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
                }

                // A value still at 1 means no sub item was placed, so the method falls through and
                // returns false.
                if (tmpGridRow != 1)
                {
                    // In the three-item example, 4 replaces a MaxSubItemButtonNum of 2 but leaves
                    // 5 as it is.
                    if (tmpGridRow > _DashboardDataContext.MaxSubItemButtonNum)
                    {
                        _DashboardDataContext.MaxSubItemButtonNum = tmpGridRow;
                    }
                    return true;
                }
                
            }
            catch (Exception ex)
            {
            }

            // Reached when no sub item was placed or any outer step threw.
            return false;
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// SubItemの疑似クリック
        /// 　→上位のMainItemから呼ばれる
        /// </summary>
        public void SubItem_PseudoClicked()
        {
            // SubItemsの個数
            //  RowDefinitionは2固定
            //  MainItemの正面のSubItemsが対象
            if (GridSubItem.RowDefinitions.Count != 2)
            {
                // Exactly two row definitions means no sub item row was added, so nothing is
                // clicked.
                bool bFound = false;
                UserControlSubItem subItem = null;

                // Sub items are looked for from visual child index 2 onward, and the first child
                // whose SubItemDllName equals SelectedSubItemName is clicked.
                for (int i = 2; i < VisualTreeHelper.GetChildrenCount(GridSubItem); i++)
                {
                    subItem = (UserControlSubItem)VisualTreeHelper.GetChild(GridSubItem, i);
                    if (subItem != null &&
                        _DashboardDataContext.SelectedSubItemName != null &&
                        subItem.SubItemDllName == _DashboardDataContext.SelectedSubItemName)
                    {
                        // Goes through the sub item's own click path, which reaches
                        // SubItem_Clicked below by the event wired in SetSubItems.
                        subItem.SubItemButton_Clicked(this, null);
                        bFound = true;
                        break;
                    }
                }

                // Without a match, or when SelectedSubItemName is null, the child at index 2 is
                // clicked instead. That child is cast to UserControlSubItem.
                if(bFound == false)
                {
                    //疑似クリック
                    UserControlSubItem childItem = (UserControlSubItem)VisualTreeHelper.GetChild(GridSubItem, 2);
                    childItem.SubItemButton_Clicked(this, null);
                }
            }
        }

        #endregion

        #region イベント関連処理

        /// <summary>
        /// SubItemクリック時イベント
        /// </summary>
        /// <param name="sender">クリックされたSubItemオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void SubItem_Clicked(object sender, RoutedEventArgs e)
        {
            // A null sender is ignored, so the selection and the outward event are left unchanged.
            if (sender != null)
            {
                UserControlSubItem subItem;
                subItem = (UserControlSubItem)sender;

                if (_SelectedSubItem != null)
                {
                    // The old item is deselected before the new one is selected, so clicking the
                    // same item again still leaves it selected.
                    _SelectedSubItem.Selected(false);
                }
                
                // サブメニューを閉じる
                SetOpenCloseMenu( MenuButton.Opened = false );

                _SelectedSubItem = subItem;
                _SelectedSubItem.Selected(true);

                if (SubItem_ClickedEvent != null)
                {
                    SubItem_ClickedEvent(sender, e);
                }
            }
        }

        /// <summary>
        /// メニューのOn/Off
        /// </summary>
        /// <param name="sender">クリックされたオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            // Flips the button's open state and pushes the new value to every sub item.
            SetOpenCloseMenu( MenuButton.Opened = !MenuButton.Opened );
        }

        private void SetOpenCloseMenu( bool aStatus )
        {
            // Only UserControlSubItem children of the grid are updated. Other children are left
            // alone.
            foreach (object child in LogicalTreeHelper.GetChildren(GridSubItem))
            {
                if( child is UserControlSubItem )
                {
                    (child as UserControlSubItem).Opened(aStatus);
                }
            }

            if( SubItemList_ClickedEvent != null )
            {
                // Raised on every open or close, including the close from mouse leave, with this
                // control as sender and null args.
                SubItemList_ClickedEvent(this,null);
            }
        }


        /// <summary>
        /// Submenuエリア - マウスが入ったとき
        /// </summary>
        /// <param name="sender">マウスが入ったオブジェクト</param>
        /// <param name="e">MouseEventArgs</param>
        private void GridSubItem_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Submenuエリア - マウスが出たとき
        /// </summary>
        /// <param name="sender">マウスが出たオブジェクト</param>
        /// <param name="e">MouseEventArgs</param>
        private void GridSubItem_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the sub-menu area always closes the menu, even when it is already closed.
            SetOpenCloseMenu( MenuButton.Opened = false );
        }

        #endregion
    }
}
