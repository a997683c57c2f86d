/*
 * A launcher button that tracks one touch point at a time, picks its style from the dashboard skin
 * once loaded, and raises Clicked before disabling itself for five seconds. The nested context
 * classes supply the dashboard context and the per-button title, image, admin flag and shield
 * image that the XAML binds to.
 */
using Dashboard;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Ui0034
{
	/// <summary>
	/// UtilButtonControl.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class UtilButtonControl : UserControl
	{
		// Manual start finger tracking handler
		private System.Windows.Input.TouchDevice currentDevice;

		protected override void OnPreviewTouchDown(System.Windows.Input.TouchEventArgs e)
		{
			// Try to capture the first finger down event.
			ReleaseCurrentDevice();
			CaptureCurrentDevice(e);
		}

		protected override void OnPreviewTouchUp(System.Windows.Input.TouchEventArgs e)
		{
			// Likely to be the tracked finger ending
			ReleaseCurrentDevice();
		}

		protected override void OnLostTouchCapture(System.Windows.Input.TouchEventArgs e)
		{
			// If we are tracking someone and we lose them (got an up, failed capture, other?)
			// then find someone else to track.
			if (currentDevice != null)
				CaptureCurrentDevice(e);
		}

		private void ReleaseCurrentDevice()
		{
			// Did we already track someone?
			if (currentDevice != null)
			{
				// Release that finger.
				System.Windows.Input.TouchDevice deviceToRelease = currentDevice;
				// The field is cleared before release because release raises LostTouchCapture, and
				// with the field null that handler does not recapture.
				currentDevice = null;
				this.ReleaseTouchCapture(deviceToRelease);
			}
		}

		private void CaptureCurrentDevice(TouchEventArgs e)
		{
			// Try to use the device on the touch event
			if (this.CaptureTouch(e.TouchDevice))
				currentDevice = e.TouchDevice;
		}
		// Manual end


		public class UtilButtonControlContext
		{
			public UtilButtonControlContext()
			{
				local = new LocalDataContext();
			}
			public DashboardDateContext dashboard { get; set; }
			/// <summary>
			/// local is created in the constructor and has a private setter, so it is never null.
			/// </summary>
			public LocalDataContext local { get; private set; }
			
		}

		public class LocalDataContext : INotifyPropertyChanged
		{
			private System.Windows.Media.ImageSource shieldSource;
			private bool admin;
			private string source;
			private string _title;

			public System.Windows.Media.ImageSource ShieldSource
			{
				set
				{
					shieldSource = value;
					NotifyPropertyChanged("ShieldSource");
				}
				get
				{
					return shieldSource;
				}
			}

			public bool Admin
			{
				set
				{
					admin = value;
					NotifyPropertyChanged("Admin");
				}
				get
				{
					return admin;
				}
			}

			public string Source
			{
				set
				{
					source = value;
					NotifyPropertyChanged("Source");
				}
				get
				{
					return source;
				}
			}

			public string Title
			{
				set
				{
					_title = value;
					NotifyPropertyChanged("Title");
				}
				get
				{
					return _title;
				}
			}

			/// <summary>
			/// FontImage mirrors Source but raises no change notice under its own name.
			/// </summary>
			public string FontImage { get { return Source; } }

			public event PropertyChangedEventHandler PropertyChanged;

			private void NotifyPropertyChanged(string info)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(info));
				}
			}
		}

		UtilButtonControlContext _datacontext;
		public UtilButtonControl()
		{
			InitializeComponent();
		}

		public UtilButtonControl(UtilButtonControlContext data)
		{
			_datacontext = data;
			// DataContext is assigned before InitializeComponent, so bindings created while the
			// XAML loads see the context at once.
			this.DataContext = _datacontext;
			InitializeComponent();
			
			this.Loaded += OnLoaded;
		}

		public void OnLoaded(object sender, RoutedEventArgs e)
        {
			// Business and Field skins get their own styles; any other skin value falls back to
			// the contrast style.
			if ((Int32)_datacontext.dashboard.Skin == (Int32)SkinType.SKIN_BUSINESS)
			{
				UtilButton.Style = this.Resources["UtilButtonStyleBussiness"] as Style;
			}
			else if (SkinType.SKIN_FIELD == _datacontext.dashboard.Skin)
			{
				UtilButton.Style = this.Resources["UtilButtonStyleField"] as Style;
			}
			else
			{
				UtilButton.Style = this.Resources["UtilButtonStyleContrast"] as Style;
			}
		}


		public event RoutedEventHandler Clicked;
		private async void Button_Click(object sender, RoutedEventArgs e)
		{
			// With no subscriber the click does nothing and the button stays enabled.
			if (Clicked != null)
			{
				Clicked(sender, e);
				Button button = sender as Button;

				// 버튼 비활성화 코드
				button.IsEnabled = false;
				// The button stays disabled for 5000 ms after raising Clicked, so repeated taps
				// cannot relaunch during that time. The await keeps the UI thread free meanwhile.
				await Task.Delay(5000);
				button.IsEnabled = true;
			}
		}
	}
}
