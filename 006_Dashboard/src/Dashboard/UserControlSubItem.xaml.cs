/*
 * A WPF control for one sub-menu button. At construction it creates the sub item's content control
 * from the same ICommonControl and copies that control's LoadedSuccess. Selected and Opened pass
 * state straight to the button, which the owning list view uses to show the selection and the open
 * menu. A click raises SubItem_ClickedEvent with this control as sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dashboard
{
    /// <summary>
    /// UserControlSubItem.xaml の相互作用ロジック
    /// </summary>
    public partial class UserControlSubItem : UserControl
    {
        public delegate void ButtonClickedEventHandler(object sender, RoutedEventArgs e);
        public event ButtonClickedEventHandler SubItem_ClickedEvent;

        private bool _bloaded;
        private ICommonControl _CommonCtrl;
        private UserControlSubItemContent _SubItemCotent;
        public string SubItemDllName;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="CommonCtrl">共通制御処理クラスのポインタ</param>
        public UserControlSubItem(ICommonControl CommonCtrl)
        {
            InitializeComponent();

            // An early return leaves _CommonCtrl, SubItemDllName and the content null, and
            // LoadedSuccess false.
            if (CommonCtrl == null)
            {
                return;
            }
            _CommonCtrl = CommonCtrl;

            DataContext = _CommonCtrl.GetDashboardDataContext();

            SubItemButton.DataContext = _CommonCtrl.GetItemButtonDataContext();
            SubItemButton.Content = _CommonCtrl.ItemName();

            // Assumes Items() returns an InfoXmlSerializerSiItemModel. The Name read here is what
            // the list view compares with SelectedSubItemName.
            SubItemDllName = ((InfoXmlSerializerSiItemModel)_CommonCtrl.Items()).Name;

            // The content is built eagerly here, so SubItemContent is available before any click.
            _SubItemCotent = new UserControlSubItemContent(_CommonCtrl);

            // LoadedSuccess follows the content's LoadedSuccess.
            if (_SubItemCotent != null)
            {
                if (_SubItemCotent.LoadedSuccess)
                {
                    _bloaded = true;
                }
                else
                {
                    _bloaded = false;
                }
            }
            else
            {
                _bloaded = false;
            }
        }

        public UserControlSubItemContent SubItemContent
        {
            get { return _SubItemCotent; }
        }

        public bool LoadedSuccess
        {
            get { return _bloaded; }
        }

        #region パブリックメソッド
        /// <summary>
        /// 選択状態の変更
        /// </summary>
        /// <param name="bSelected">選択状態</param>
        public void Selected(bool bSelected)
        {
            SubItemButton.Selected = bSelected;
        }

        /// <summary>
        /// 解像状態の変更
        /// </summary>
        /// <param name="bOpened">解像状態</param>
        public void Opened(bool bOpened)
        {
            // Called by the list view for every sub item whenever its menu opens or closes.
            SubItemButton.Opened = bOpened;
        }

        /// <summary>
        /// マウスオーバー状態の変更
        /// </summary>
        public void MouseOver( bool bStatus )
        {
        }
        #endregion

        #region イベント関連処理

        /// <summary>
        /// SubItemクリック時イベント
        /// </summary>
        /// <param name="sender">クリックされたSubItemオブジェクト</param>
        /// <param name="e">RoutedEventArgs</param>
        public void SubItemButton_Clicked(object sender, RoutedEventArgs e)
        {
            // Builds the content only if the constructor did not.
            if (_SubItemCotent == null)
            {
                _SubItemCotent = new UserControlSubItemContent(_CommonCtrl);
            }

            if (SubItem_ClickedEvent != null)
            {
                // The sender is this control: the list view casts the sender to UserControlSubItem
                // to track the selection.
                SubItem_ClickedEvent(this, e);
            }
        }

        #endregion
    }
}
