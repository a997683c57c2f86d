using Dashboard;
using System.Windows;
using System.Windows.Controls;



namespace Ui0034 {
    /// <summary>
    /// This is required functions.
    /// </summary>
    public class PluginDLL: BaseItems {
        private UserControlUI _Control;

        public PluginDLL(InfoXmlSerializerUiItemModel ui, ref DashboardDateContext GlobalDataContext) {
            //// Warning: 
            //// If you wrote the ItemButtonName (display name) in the info.xml, 
            //// the HelpIcon AND RestoreDefault button will be shown.
            //// The button will be aligned right side and you cannot see 
            //// your original button (ex a button for tool or a check box).
            //// To display your original button (ex a button for tool ), please leave the ItemButtonName, IconOfLabel and HelpLink of the info.xml empty.


            //Help icon setting
            DLLInfo.DisplayHelpIcon = false;
            DLLInfo.HelpLink = null;

            //Restore button setting
            DLLInfo.DisplayRestoreButton = false;


            //create common control instance
            CommonControl CmnCtrl = new CommonControl(ui);

            //load info.xml setting and dashboard's object is loaded here.
            DLLInfo.Initialized = CmnCtrl.Load(ref GlobalDataContext);
            if (DLLInfo.Initialized)
            {
                DLLInfo.ItemName = null;  //the item title


                // create UserControl
                _Control = new UserControlUI(CmnCtrl);

                // Check the control is created successfully or not.
                if (_Control.LoadedSuccess)
                {
                    //the UserControl with extension .cs must be added to the WPF UI
                    DLLInfo.Panel = _Control;
                }
            }
        }


        public override void SetSettingChangedEvent(SettingChangedEventHandler e) {
            if (_Control != null) {
                _Control.SetSettingChangedEvent(e);
            }
        }

        public override bool RestoreDefault() {
            return _Control.RestoreDefault();
        }

        public override bool IsDefault() {
            return _Control.IsDefault();
        }


        public override bool ExportSettings(object targetResource) {
            return _Control.ExportSettings(targetResource);
        }

        public override bool ImportSettings(object targetResource) {
            return _Control.ImportSettings(targetResource);
        }
    }
}
