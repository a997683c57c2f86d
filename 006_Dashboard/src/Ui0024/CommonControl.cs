/*
 * Adapts this UI item to the dashboard's ICommonControl contract. The constructor stores the
 * serialized item model. Load captures the dashboard context, sets the localized item name and
 * builds the item's control folder path. The getter methods then return these stored values
 * unchanged.
 */
using System;

namespace Ui0024
{
    /**
     * \brief Class is used for this UI item to inherit DashBoard.CommonControl
     */
    public class CommonControl: Dashboard.ICommonControl
    {
        Dashboard.InfoXmlSerializerUiItemModel _Items;
        string _ItemName;
        string _DllControlPath;
        Dashboard.ItemButtonDataCotext _ItemButtonBinding;
        Dashboard.DashboardDateContext _DashboardDataContext;

        public CommonControl(Dashboard.InfoXmlSerializerUiItemModel ui)
        {
            this._Items = ui;
        }

        public bool Load(ref Dashboard.DashboardDateContext aDashboardDataContext)
        {
            // Load must run before ItemName, DllControlPath or GetDashboardDataContext return
            // non-null values.
            _DashboardDataContext = aDashboardDataContext;

            // ToString is not overridden, so it yields the full type name Ui0024.CommonControl,
            // and the path built below ends in the Ui0024 folder under ControlFolderPath.
            this._ItemName = Dashboard.Properties.Resources.UI0024_ItemName;

            // UI item path - don't change
            this._DllControlPath = System.IO.Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);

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

        public string DllControlPath()
        {
            return this._DllControlPath;
        }

        public Dashboard.DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        public Dashboard.ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
    }
}
