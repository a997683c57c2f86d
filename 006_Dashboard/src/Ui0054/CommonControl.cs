using System;
using System.Windows;
using System.Windows.Controls;
using Dashboard;
using System.IO;


namespace Ui0054
{
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items;
        private string _ItemName;
        private string _DllControlPath;
        private ItemButtonDataCotext _ItemButtonBinding;
        private DashboardDateContext _DashboardDataContext;

        /// <summary>
        /// Control 생성
        /// </summary>
        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            this._Items = ui;
        }

        /// <summary>
        /// Load Control
        /// </summary>
        /// <returns>TRUE is loaded successfully, otherwise FALSE</returns>
        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            this._DashboardDataContext = aDashboardDataContext;
            this._ItemName = Dashboard.Properties.Resources.UI0054_ItemName;
            this._DllControlPath = System.IO.Path.Combine(this._DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);

            return true;
        }

        /// <summary>
        /// Dashboard 의 아이템 목록
        /// </summary>
        /// <returns>Json Serialize 된 Object</returns>
        public object Items()
        {
            return _Items;
        }

        /// <summary>
        /// Dashboard 의 아이템 명 
        /// </summary>
        /// <returns>ItemName</returns>
        public string ItemName()
        {
            return this._ItemName;

        }

        /// <summary>
        /// Control DLL 의 경로
        /// </summary>
        /// <returns>Path</returns>
        public string DllControlPath()
        {
            return this._DllControlPath;
        }

        /// <summary>
        /// 현재 프로세스의 DataContext 
        /// </summary>
        /// <returns>DataContext</returns>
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
