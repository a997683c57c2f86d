/*
 * Holds the plug-in's identity for the dashboard: the constructor keeps the Info.xml model, and
 * Load stores the display name, the control folder path and the shared dashboard context. Load
 * must run before the getters, which otherwise return null for all but Items; the getters only
 * hand back what was stored.
 */
using Dashboard;

namespace Ui0046
{
    //ICommonControlのinterface継承して関数の戻り値等で使用したいライブラリを呼出し、使用する。例外として戻り値がvoidは継承も呼出しも不要。
    public class CommonControl : ICommonControl
    {
        private InfoXmlSerializerUiItemModel _Items = null;//Info.xmlの情報取得が必要であれば使用。
        private string _ItemName;//ダッシュボード上に表示するアイコンの名前
        private string _DllControlPath;// Load 内で必須。DLL格納フォルダをフルパスで指定させるメソッド
#pragma warning disable // 「 _ItemButtonBinding」 が割り当てられていません。これにより、常に既定値となります。
        private ItemButtonDataCotext _ItemButtonBinding;//ボタン表示に使用するパーツの情報を入れる
#pragma warning restore
        private DashboardDateContext _DashboardDataContext = null;//ダッシュボードデータ他一般ライブラリと共通使用する情報を格納

        /// <summary>
        /// Info.xml取得するためのポインタ登録
        /// </summary>
        /// <param name="ui">Info.xml</param>
        public CommonControl(InfoXmlSerializerUiItemModel ui)
        {
            _Items = ui;
        }

        /// <summary>
        /// ボタンの表示名、ダッシュボード格納パス等系の付設情報を登録
        /// 他一般ライブラリと共通使用する情報を取得
        /// </summary>
        /// <param name="aDashboardDataContext">OSSが一般ライブラリ合わせて情報管理しているデータ集</param>
        /// <returns></returns>
        public bool Load(ref DashboardDateContext aDashboardDataContext)
        {
            _DashboardDataContext = aDashboardDataContext;
            _ItemName = Dashboard.Properties.Resources.UI0046_ItemName;
            // The default ToString returns the full type name "Ui0046.CommonControl", so
            // Split('.')[0] gives "Ui0046", and the path becomes ControlFolderPath joined with
            // that folder name. A null context makes this line throw, since ControlFolderPath is
            // read from it.
            _DllControlPath = System.IO.Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);
            // Load has no failure path; the caller stores this result in DLLInfo.Initialized.
            return true;
        }

        /// <summary>
        /// //Info.xmlの情報を取得したい場合使用
        /// </summary>
        /// <returns></returns>
        public object Items()
        {
            return _Items;
        }

        /// <summary>
        /// ボタンの表示名を返す
        /// </summary>
        /// <returns></returns>
        public string ItemName()
        {
            return _ItemName;
        }

        /// <summary>
        /// 格納パスを返す
        /// </summary>
        /// <returns></returns>
        public string DllControlPath()
        {
            return _DllControlPath;
        }

        /// <summary>
        /// OSSが一般ライブラリ合わせて情報管理しているデータ集を返す
        /// </summary>
        /// <returns></returns>
        public DashboardDateContext GetDashboardDataContext()
        {
            return _DashboardDataContext;
        }

        /// <summary>
        /// ボタンに使用するパーツ一式の情報の返す
        /// </summary>
        /// <returns></returns>
        public ItemButtonDataCotext GetItemButtonDataContext()
        {
            return _ItemButtonBinding;
        }
    }
}
