namespace Ui0055
{
    using System.Windows.Controls;
    using Dashboard;

    public class PluginDLL : BaseItems
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public PluginDLL()
        {
        }

        /// <summary>
        /// Plugin DLL 용 생성자
        /// </summary>
        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext)
        {
            this.DLLInfo.Initialized = true;
        }
    }
}
