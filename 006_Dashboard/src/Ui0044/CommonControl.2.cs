using System;
using System.IO;
using Dashboard;

namespace Ui0044
{
    public class CommonControl : ICommonControl
    {
        #region Fields

        private InfoXmlSerializerUiItemModel _Items;
        private String _ItemName;
        private String _DllControlPath;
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
            this._ItemName = Dashboard.Properties.Resources.UI0044_ItemName;

            // パス
            String DllFileName = this.ToString().Split('.')[0];
            this._DllControlPath =
                Path.Combine(_DashboardDataContext.ControlFolderPath, DllFileName);

            //////////////////////
            //依存関係 START 
            //////////////////////
            if (Ui0044Func.IsInstalled() == false)
            {
                return false;
            }
            //////////////////////
            //依存関係 END 
            //////////////////////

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

        public DashboardDateContext GetDashboardDataContext()
        {
            return this._DashboardDataContext;
        }

        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return this._ItemButtonBinding;
        }

        #endregion
    }
}
