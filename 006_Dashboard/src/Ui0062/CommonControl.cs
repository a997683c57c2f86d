/*
 * Holds the state one dashboard item needs. The constructor keeps the UI item model. Load sets the
 * item name from resources and keeps the shared dashboard data context. The getters return these
 * values. ItemName and GetDashboardDataContext return null until Load has run, so the host has to
 * call Load before it reads them.
 */
using Dashboard;

namespace Ui0062
{
    /// <summary>
    /// 【必要なアイテムのため変更不可】
    /// CommonControl
    /// </summary>
    public class CommonControl : ICommonControl
    {
#region 【DLLでの作成が必要なもの】
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// コンストラクタ
        /// </summary>
        /// <param name="ui">UiInfo(Shreddedクラス)</param>
        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            // The model is kept as given, and Items() returns it unchanged.
            _Items = ui;
        }
#endregion 【DLLでの作成が必要なもの】

#region 【アイテムごとに編集必要】
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// アイテム初期化
        /// </summary>
        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            // ItemNameの設定
            _ItemName = Dashboard.Properties.Resources.UI0062_ItemName;

            // DashboardDataContextの取込
            _DashboardDataContext = aDashboardDataContext;

            // Load has no failing step, so it always returns true.
            return true;
        }
#endregion 【アイテムごとに編集必要】

#region 【アイテムごとに編集必須】
        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// Items取得用
        /// </summary>
        public object Items()
        {
            return _Items;
        }

        /// <summary>
        /// 【必要なアイテムだし変更例もあるけど、変更したら動かなくなるかもしれない】
        /// ItemName
        /// </summary>
        public string ItemName()
        {
            return _ItemName;
        }

        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// DashboardDateContextの参照用
        /// </summary>
        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        /// <summary>
        /// 【必要なアイテムのため変更不可】
        /// KHPボタンバインド用
        /// </summary>
        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
#endregion 【アイテムごとに編集必須】

#region --- Local Data ---
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName;
        private ItemButtonDataCotext _ItemButtonBinding;
        /// <summary>
        /// Stores the reference passed into Load; the ref parameter is never reassigned, so the
        /// caller's variable is left as it was.
        /// </summary>
        private DashboardDateContext _DashboardDataContext;
#endregion --- Local Data ---
    }
}
