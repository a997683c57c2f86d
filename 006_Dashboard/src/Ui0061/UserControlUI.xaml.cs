/*
 * WPF panel bound to a Ui0061ViewModel. The constructor gives the view model delegates to show the
 * submenu, rebuild the action radio buttons, raise the setting-changed event and move focus, then
 * reloads the config each time the control is loaded. Keystrokes are captured in PreviewKeyDown
 * and passed to the view model.
 */
using Dashboard;
using Dashboard.UiItem.Ui0061.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Ui0061
{
    public partial class UserControlUI : UserControl
    {
        private event SettingChangedEventHandler _SettingChangedEvent;
        private readonly Ui0061ViewModel _vm;
        private IInputElement _focusedElement;

        public bool LoadedSuccess { get; private set; }

        public UserControlUI(DashboardDateContext context, Ui0061ViewModel vm)
        {
            InitializeComponent();
            // With a null argument the constructor returns early, so LoadedSuccess stays false and
            // no DataContext is set.
            if (context == null || vm == null)
            {
                return;
            }

            _vm = vm;
            DataContext = new CustomDataContext(context, vm);

            vm.ShowSubMenu = position => panelSubMenu.Visibility = position == ProgramablePosition.Non ? Visibility.Collapsed : Visibility.Visible;
            // Dispatcher.Invoke runs these on the UI thread, so the view model may call them from
            // another thread.
            vm.AlignActionId = order => Dispatcher.Invoke(() => AlignActionId(order));
            vm.UpdateStateOfRestoreDefaultButton = () => Dispatcher.Invoke(() => _SettingChangedEvent?.Invoke(this, null));
            vm.CacheFocusedElement = () => _focusedElement = Keyboard.FocusedElement;
            // Restores whatever had keyboard focus when CacheFocusedElement last ran, and does
            // nothing if nothing was cached.
            vm.SetFocusToCachedElement = () => _focusedElement?.Focus();
            vm.FocusEditProgramDialog = () => textProgramPath.Focus();
            vm.FocusEditCameraDialog = () => buttonCameraOK.Focus();
            vm.InitEditProgramDialog = isUsingOption => checkProgramOption.IsChecked = isUsingOption;
            vm.InitEditCameraDialog = isUsingOption => checkCameraOption.IsChecked = isUsingOption;

            // WPF can raise Loaded more than once, and each time the config is reloaded.
            Loaded += (s, e) => vm.ReloadConfig_Command.Execute();
            LoadedSuccess = true;
        }

        /// <summary>
        /// 製品データの表示順に、選択できるアクションのラジオボタンを並べる
        /// </summary>
        private void AlignActionId(Order order)
        {
            // Old buttons are cleared first so that repeated calls do not duplicate them. Item2 of
            // each ActionOrder entry is the action id.
            panelActions.Children.Clear();
            foreach (var actionId in order.ActionOrder.Select(v => v.Item2))
            {
                var radio = new RadioButton
                {
                    GroupName = "Action",
                    Content = Ui0061ViewModel.ConvertActionIdToString(actionId),
                    Command = _vm.SetSelectedActionIdCommand,
                    CommandParameter = actionId,
                };
                // IsChecked follows EditingSelectedActionId one way, with this button's id as the
                // converter parameter; selection changes go through SetSelectedActionIdCommand
                // instead.
                radio.SetBinding(RadioButton.IsCheckedProperty, new Binding("vm.EditingSelectedActionId.Value")
                {
                    Mode = BindingMode.OneWay,
                    Converter = new SelectedActionIdToBooleanConverter(),
                    ConverterParameter = actionId,
                });
                panelActions.Children.Add(radio);
            }
        }

        private async void TextBoxKeystroke_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The event is marked handled before the await so the key never reaches the text box.
            // For Alt combinations WPF reports Key.System, and SystemKey holds the real key.
            e.Handled = true;
            await _vm.SetKeyStrokeAsync(e.Key == Key.System ? e.SystemKey : e.Key);
        }

        public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
        {
            _SettingChangedEvent = aSettingChangedEvent;
        }

        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        public bool ImportSettings(object targetResource)
        {
            return false;
        }
    }
}
