/*
 * Carries the identity of the Ui0045 plug-in: the constructor keeps the Info.xml model, and Load
 * stores the shared dashboard context, the UI0045 display name and the control folder path, which
 * the getters later return. Load has to run first; before it runs, the name, path and context
 * getters return null.
 */
using System.IO;
using Dashboard;

namespace Ui0045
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
            _ItemName = Dashboard.Properties.Resources.UI0045_ItemName;
            // The default ToString gives "Ui0045.CommonControl", so the first dot-separated part,
            // "Ui0045", is appended to ControlFolderPath. A null context throws on this line.
            _DllControlPath = Path.Combine(_DashboardDataContext.ControlFolderPath, this.ToString().Split('.')[0]);
            // Nothing in Load can return false, so the plug-in constructor always goes on to build
            // its panel.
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
