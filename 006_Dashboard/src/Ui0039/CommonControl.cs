/*
 * Holds the data one dashboard item needs and hands it out through getters. The item model comes
 * from the constructor; the context, display name and two control folder paths are filled in by
 * Load, which always returns true. The getters for the values Load sets return null until Load has
 * run.
 */
using System;
using System.IO;
using Dashboard;


namespace Ui0039
{
    public class CommonControl : ICommonControl
    {
        #region Fields
        
        private InfoXmlSerializerUiItemModel _Items;
        private String _ItemName;
        private String _DllControlPath;
        private String _Ui0004_DllControlPath;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        #endregion

        #region Constructors

        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            this._Items = ui;
        }

        #endregion

        #region Methods
        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            this._DashboardDataContext = aDashboardDataContext;
            this._ItemName = Dashboard.Properties.Resources.UI0039_ItemName;

            // パス
             String DllFileName = this.ToString().Split('.')[0];
            this._DllControlPath =
                Path.Combine(this._DashboardDataContext.ControlFolderPath, DllFileName);
            // This is plain concatenation, so ControlFolderPath must end with a separator: a
            // folder path ending in a backslash gives that folder followed by Ui0004\.
            this._Ui0004_DllControlPath = String.Format(@"{0}{1}", _DashboardDataContext.ControlFolderPath, @"Ui0004\");

            return true;
        }

        public object Items()
        {
            return  this._Items;
        }

        public String ItemName()
        {
            return this._ItemName;
        }

        public String DllControlPath()
        {
            return this._DllControlPath;
        }

        public String Ui0004_DllControlPath()
        {
            return this._Ui0004_DllControlPath;
        }

        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
        #endregion
    }
}
