/*
 * Holds the item model given to the constructor. Load stores the dashboard context and takes the
 * item name from resources, and the getters return what is stored. Before Load has run, ItemName
 * and GetDashboardDataContext return null.
 */
using Dashboard;

namespace Ui0060
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            this._Items = ui;
        }

        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            this._DashboardDataContext = aDashboardDataContext;
            this._ItemName = Dashboard.Properties.Resources.UI0060_ItemName;

            // No check is done, so Load always reports success.
            return true;
        }

        public object Items()
        {
            return this._Items;
        }

        public string ItemName()
        {
            return this._ItemName;
        }

        public DashboardDateContext GetDashboardDataContext()
        {
            return this._DashboardDataContext;
        }

        /// <summary>
        /// _ItemButtonBinding is never set in this class, so this returns null.
        /// </summary>
        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return this._ItemButtonBinding;
        }
    }
}
