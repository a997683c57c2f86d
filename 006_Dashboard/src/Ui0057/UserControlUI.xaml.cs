/*
 * Panel for choosing between the physical SIM slot and the eSIM slot through a DualSimSlotSelector
 * built from the dashboard context. UpdateView reads the current slot and whether switching is
 * allowed. It checks the matching radio button and enables the panel only when switching is
 * allowed. A radio choice disables the panel, shows the wait text, asks the selector to switch and
 * then re-reads the state. After a power resume the panel stays disabled until the selector
 * reports the device ready, and then it is refreshed.
 */
using Dashboard;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Ui0057.Model;
using WpfModernStandby;

namespace Ui0057
{
    /// <summary>
    /// UserControlUI.xaml
    /// </summary>
    public partial class UserControlUI : UserControl
    {
        public UserControlUI()
        {
        }
        public bool ImportSettings(object targetResource)
        {
            return false;
        }

        public bool ExportSettings(object targetResource)
        {
            return false;
        }

        /// <summary>
        /// Unknown stands for any slot other than First or Second and leaves both radio buttons
        /// unchecked.
        /// </summary>
        private enum RadioValue
        {
            Unknown,
            DisableESim,
            EnableEsim,
        }
        private RadioValue radioValue;

        readonly DualSimSlotSelector selector;
        ModernStandbyEvent mods;
        /// <summary>
        /// Set when the user picks a slot, so focus goes back to the checked button only when a
        /// user-started switch re-enables it.
        /// </summary>
        bool narratorFlag;

        private ICommonControl _CommonCtrl;
        public UserControlUI(ICommonControl aCommonCtrl)
        {
            InitializeComponent();

            if (aCommonCtrl == null)
            {
                return;
            }

            _CommonCtrl = aCommonCtrl;
            this.DataContext = _CommonCtrl.GetDashboardDataContext();

            this.selector = DualSimSlotSelector.CreateDualSimSlotSelector(this._CommonCtrl.GetDashboardDataContext().MiscDLL);
            this.itemSimSlot.Content = Dashboard.Properties.Resources.Ui0057_SIMSot;
            this.rbESlot.Content = Dashboard.Properties.Resources.Ui0057_SIMSot_ESlot;
            this.rbMaterialSlot.Content = Dashboard.Properties.Resources.Ui0057_SIMSot_MaterialSlot;
            this.pleaseWait.Content = Dashboard.Properties.Resources.Ui0057_PleaseWait;
            this.Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.UpdateView();

            // Loaded comes on every visit; the resume handler is added once.
            if (this.mods != null)
            {
                return;
            }
            // The handler only reacts to resume transitions and ignores a null event argument.
            this.mods = new ModernStandbyEvent(this, false);
            this.mods.DuplicatedNotification = false;

            this.mods.PowerModeChanged += async (_, ea) =>
            {
                if (ea == null)
                {
                    return;
                }

                if (ea.Mode == Microsoft.Win32.PowerModes.Resume)
                {
                    await this.OnResume();
                }
            };
        }
        async Task OnResume()
        {
            // Power events can arrive off the UI thread, so the call is re-run on the dispatcher
            // and its Task awaited; the work below therefore always starts on the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                await this.Dispatcher.Invoke(async () =>
                {
                    await this.OnResume();
                });
                return;
            }

            wrapPanel.IsEnabled = false;
            // The waiting runs on a pool thread so the UI stays responsive. It waits three
            // seconds, then makes up to 100 readiness checks two seconds apart, about 203 seconds
            // at most. The view is refreshed whether or not the device became ready.
            await Task.Run(() =>
            {
                System.Threading.Thread.Sleep(3000);
                for (int i = 0; i < 100; i++)
                {
                    if (this.selector.IsDeviceReady())
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(2000);
                }
            });

            this.UpdateView();
        }

        void UpdateView()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.UpdateView();
                });
                return;
            }

            SlotStatus currentSlot = SlotStatus.Unknown;
            bool isSelectable = false;

            // If reading the slot fails, both buttons show unchecked and the panel stays disabled,
            // because isSelectable stays false.
            try
            {
                var loadRes = this.selector.LoadSlot();
                currentSlot = loadRes.CurrentSlot;
                isSelectable = loadRes.IsSelectable;
            }
            catch
            {
                currentSlot = SlotStatus.Unknown;
            }

            this.radioValue = this.convertSlotToRadioValue(currentSlot);
            this.rbESlot.IsChecked = this.radioValue == RadioValue.EnableEsim;
            this.rbMaterialSlot.IsChecked = this.radioValue == RadioValue.DisableESim;

            this.wrapPanel.IsEnabled = isSelectable;
            // The wait text is only ever hidden here, never shown, so in an unselectable state it
            // stays as the caller left it.
            if (isSelectable)
            {
                this.pleaseWait.Visibility = Visibility.Collapsed;
            }
        }

        async void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            this.narratorFlag = true;
            this.wrapPanel.IsEnabled = false;
            this.pleaseWait.Visibility = Visibility.Visible;
            var targetValue = sender as RadioButton;
            var newRadioValue = RadioValue.Unknown;
            // The choice is keyed on the XAML element name. Any other name maps to Unknown, which
            // SwitchESimUi rejects without calling the selector.
            switch (targetValue.Name)
            {
                case "rbESlot":
                    newRadioValue = RadioValue.EnableEsim;
                    break;
                case "rbMaterialSlot":
                    newRadioValue = RadioValue.DisableESim;
                    break;
                default:
                    newRadioValue = RadioValue.Unknown;
                    break;
            }
            // The boolean result is not used. UpdateView re-reads the slot, so after a failed
            // switch the panel shows the slot the device actually reports.
            await this.SwitchESimUi(newRadioValue);
            this.pleaseWait.Visibility = Visibility.Collapsed;

            this.UpdateView();
        }
        async Task<bool> SwitchESimUi(RadioValue requestValue)
        {
            if (requestValue != RadioValue.EnableEsim && requestValue != RadioValue.DisableESim)
            {
                return false;
            }

            SlotStatus request = this.convertRadioValueToSlot(requestValue);
            SlotStatus result = SlotStatus.Unknown;

            try
            {
                // Example: choosing rbESlot sends Second, and true comes back only if the selector
                // also returns Second. An exception counts as failure.
                result = await this.selector.SelectSlotAync(request);
            }
            catch
            {
                return false;
            }

            return request == result;
        }
        /// <summary>
        /// First maps to DisableESim, the rbMaterialSlot choice, and Second maps to EnableEsim, the
        /// rbESlot choice. convertRadioValueToSlot below is the exact inverse.
        /// </summary>
        private RadioValue convertSlotToRadioValue(SlotStatus slot)
        {
            switch (slot)
            {
                case SlotStatus.First:
                    return RadioValue.DisableESim;

                case SlotStatus.Second:
                    return RadioValue.EnableEsim;
            }
            return RadioValue.Unknown;
        }

        private SlotStatus convertRadioValueToSlot(RadioValue value)
        {
            switch (value)
            {
                case RadioValue.DisableESim:
                    return SlotStatus.First;

                case RadioValue.EnableEsim:
                    return SlotStatus.Second;
            }
            return SlotStatus.Unknown;
        }

        private void radioButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when a button becomes enabled. After a user switch the checked button
            // takes focus once, and the flag is then cleared so later refreshes leave focus alone.
            if ((bool)e.NewValue == true)
            {
                var radioButton = sender as RadioButton;
                if (radioButton.IsChecked == true && this.narratorFlag == true)
                {
                    radioButton.Focus();
                    this.narratorFlag = false;
                }
            }
        }
    }
}
