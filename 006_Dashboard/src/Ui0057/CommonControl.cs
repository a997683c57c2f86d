/*
 * Adapts the item's UI model and the shared dashboard context to ICommonControl for this item's
 * plugin and panel. Load must run first: it keeps the context, sets the item name and control
 * folder path, and returns whether the slot selector built from the context's MiscDLL reports
 * support. The getters only return what the constructor or Load stored.
 */
using System;

using Dashboard;
using Lorvolin.Misc;
namespace Ui0057
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName;
        private string _DllControlPath;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;


        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }
        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.Ui0057_ItemName;
            // ToString is not overridden here, so it gives the full type name
            // Ui0057.CommonControl; its first dot segment, Ui0057, is appended to the context's
            // control folder path.
            _DllControlPath = System.IO.Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);
            return IsMeetRequirement(this._DashboardDataContext.MiscDLL);
        }
        private bool IsMeetRequirement(CMiscDLL cMiscDLL)
        {
            return Ui0057.Model.DualSimSlotSelector.CreateDualSimSlotSelector(cMiscDLL).IsSupported();
        }
        public object Items()
        {
            return this._Items;
        }

        public string ItemName()
        {
            return this._ItemName;
        }

        public string DllControlPath()
        {
            return this._DllControlPath;
        }
        public DashboardDateContext GetDashboardDataContext()
        {
            return this._DashboardDataContext;
        }
        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return this._ItemButtonBinding;
        }
    }
}
