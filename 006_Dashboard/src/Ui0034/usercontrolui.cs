/*
 * Builds a dashboard panel of launcher buttons from XML files found beside the control's DLL.
 * UserControlUI reads those files through XmlUtilData, fetches the system shield icon once for
 * administrator entries, and creates one UtilButtonControl per usable entry. Each button's Clicked
 * event is wired to a handler chosen by entry kind: executable file, URI scheme or packaged app.
 * Each handler builds a ProcessStartInfo, adds the "runas" verb for administrator entries, and
 * shows a message box if launching throws. The value converters scale bound sizes for the button
 * layout.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Dashboard;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
 using System.Linq;
 using System.Threading.Tasks;
 using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Interop;


namespace Ui0034
{
	/// <summary>
	/// Launches a packaged app through its alias when one is configured, otherwise through the
	/// shell AppsFolder entry built from the package family name.
	/// </summary>
	class UtilButtonExecutePackageClickHandler : IUtilButtonClickHandler
	{
		private string _packageFamily;
		private string _alias;
		private string _parameter;
		private bool _administratorPrivilege;

		public UtilButtonExecutePackageClickHandler(string packageFamily, string alias, string param, bool adminPrivilege)
		{
			_packageFamily = packageFamily;
			_alias = alias;
			_parameter = param;
			_administratorPrivilege = adminPrivilege;
		}

		public void OnClick(object sender, RoutedEventArgs e)
		{
			try
			{
				ProcessStartInfo sInfo = new ProcessStartInfo();
				// An alias takes priority over the family lookup. Elevated alias launches go
				// through cmd with UseShellExecute, because the runas verb only takes effect with
				// shell execution.
				if (_alias != null)
				{
					if (_administratorPrivilege)
					{
						sInfo.UseShellExecute = true;
						sInfo.FileName = "cmd";
						// Example: alias "tool.exe" and parameter "-x" give /C  "tool.exe" -x. The
						// alias is quoted so a path containing spaces stays one token.
						sInfo.Arguments = string.Format("/C  \"{0}\" {1}", _alias, _parameter);
						sInfo.WindowStyle = ProcessWindowStyle.Hidden;
						sInfo.Verb = "runas";
					}
					else
					{
						sInfo.FileName = _alias;
						sInfo.Arguments = _parameter;
					}
				}
				else
				{
					PackageManagerWrapper packageManager = new PackageManagerWrapper();
					Windows.ApplicationModel.Package package = packageManager.GetPackage(_packageFamily);
					if (package == null)
					{
						// Throwing here sends a missing package to the same failure message box as
						// any other launch error.
						throw new Exception();
					}

					sInfo.FileName = "cmd.exe";
					// Example: family "Pkg_x", package name "App" and parameter "-y" give /C start
					// "" "shell:AppsFolder\Pkg_x!App" -y. The empty quoted string fills start's
					// window-title slot, so the quoted target is not read as a title.
					sInfo.Arguments = string.Format("/C start \"\" \"shell:AppsFolder\\{0}!{1}\" {2}", _packageFamily, package.Id.Name, _parameter);
					sInfo.UseShellExecute = false;
					sInfo.WindowStyle = ProcessWindowStyle.Hidden;
					sInfo.CreateNoWindow = true;
				}
				// Disposing the Process only releases its handle; the launched program keeps
				// running.
				using (Process.Start(sInfo)) { }
			}
			catch (Exception)
			{
				MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
			}
		}
	}

	public partial class UserControlUI : UserControl
	{
		public class NativeMethod
		{
			public const UInt32 SIID_SHIELD = 77;
			public const uint SHGSI_ICON = 0x100;
			public const uint SHGSI_SMALLICON = 0x1;

            /// <summary>
            /// Field order and the 260-character inline path must match the native structure,
            /// because cbSize is computed from this layout.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct SHSTOCKICONINFO
            {
                public Int32 cbSize;
                public IntPtr hIcon;
                public Int32 iSysImageIndex;
                public Int32 iIcon;

				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
				public String szPath;
			}

			[DllImport("shell32.dll", SetLastError = false, CharSet = CharSet.Unicode)]
			public static extern void SHGetStockIconInfo(UInt32 siid, UInt32 uFlags, ref SHSTOCKICONINFO sii);

			[DllImport("user32.dll", SetLastError = true)]
			[return: MarshalAs(UnmanagedType.Bool)]
			public static extern bool DestroyIcon(IntPtr hIcon);
		}

		private bool _bloaded;
		public bool LoadedSuccess
		{
			get { return _bloaded; }
		}
		private ICommonControl _CommonCtrl;
		private event SettingChangedEventHandler _SettingChangedEvent;

		/// <summary>
		/// With a null argument the control stays empty and LoadedSuccess stays false.
		/// </summary>
		public UserControlUI(ICommonControl aCommonCtrl)
		{
			InitializeComponent();			
			if (aCommonCtrl == null)
			{			
				return;
			}

			_CommonCtrl = aCommonCtrl;
			this.DataContext = _CommonCtrl.GetDashboardDataContext();

			RestoreDefault();

			// ToString begins with the full type name, so the first dotted segment is the
			// namespace. For example, "Ui0034" gives ControlFolderPath\Ui0034\Ui0034.dll, and that
			// file's folder is scanned for XML.
			String AP_Name = this.ToString().Split('.')[0];
			String AP_DllPath = Path.Combine(_CommonCtrl.GetDashboardDataContext().ControlFolderPath, AP_Name, AP_Name + ".dll");
			List<UtilButtonControl> buttons = ParseXmlUtilData(AP_DllPath);
			foreach (UtilButtonControl btn in buttons)
			{
				ButtonFrame.Children.Add(btn);
			}

			this.Loaded += new RoutedEventHandler(OnLoaded);
			this.Unloaded += new RoutedEventHandler(OnUnloaded);

			if (0 < buttons.Count)
			{
				_bloaded = true;
			}
		}

		public void OnDisplayChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Removing before adding keeps a single subscription even if Loaded fires more than once.
		/// </summary>
		public void OnLoaded(object sender, RoutedEventArgs e)
        {
			Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(OnDisplayChanged);
			Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(OnDisplayChanged);
		}

		/// <summary>
		/// SystemEvents is static and holds a reference to this handler, so unsubscribing on
		/// Unloaded stops it from keeping the control alive.
		/// </summary>
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(OnDisplayChanged);
		}
		
		private List<UtilButtonControl> ParseXmlUtilData(string rootPath)
		{
            BitmapSource shildBitmap = null;
            NativeMethod.SHSTOCKICONINFO shinfo = new NativeMethod.SHSTOCKICONINFO();
            shinfo.cbSize = Marshal.SizeOf(typeof(NativeMethod.SHSTOCKICONINFO));
            // With SHGSI_ICON the shell returns an icon handle in hIcon, and the caller must
            // destroy it.
            NativeMethod.SHGetStockIconInfo(NativeMethod.SIID_SHIELD, NativeMethod.SHGSI_ICON, ref shinfo);
            if (shinfo.hIcon != IntPtr.Zero)
            {
                using (System.Drawing.Icon sicon = System.Drawing.Icon.FromHandle(shinfo.hIcon))
                {
                    try
                    {
						// A conversion failure is ignored and leaves shildBitmap null, so
						// administrator buttons then show no shield.
						shildBitmap = Imaging.CreateBitmapSourceFromHIcon(sicon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
					}
					catch (Exception)
					{
					}
				}
				// The BitmapSource is already built at this point, so the native icon handle can
				// be freed.
				NativeMethod.DestroyIcon(shinfo.hIcon);
            }

			List<UtilButtonControl> buttons = new List<UtilButtonControl>();
			try
			{
				XmlUtilData xml = new XmlUtilData();
				// Running LoadData inside Task.Run lets its awaits resume on the thread pool while
				// this UI thread blocks in Wait.
				Task.Run(() => xml.LoadData(rootPath)).Wait();
				// Entries arrive already filtered and sorted by Priority. A failure while building
				// one button skips only that entry.
				xml._appsInfo.ForEach(x =>
				{
					try
					{
						UtilButtonControl.UtilButtonControlContext data = new UtilButtonControl.UtilButtonControlContext();
						data.dashboard = _CommonCtrl.GetDashboardDataContext();
						data.local.Source = x.Image;
						if (x.Administrator)
						data.local.ShieldSource = shildBitmap;
						data.local.Admin = x.Administrator;
						data.local.Title = x.GetTitle(Dashboard.Properties.Resources.UI0034_lang);

						UtilButtonControl ctrl = new UtilButtonControl(data);
						IUtilButtonClickHandler handler = null;
						// Precedence is file, then URI scheme, then package, matching the order
						// LoadData used to validate the entry. An entry with none of the three
						// gets no handler and no button.
						if (x.ExecuteFile != null)
						{
							handler = new UtilButtonExecuteFileClickHandler(x.ExecuteFile, x.ExecuteParams, x.Administrator);
						}
						else if (x.ExecuteScheme != null)
						{
							handler = new UtilButtonExecuteURIClickHandler(x.ExecuteScheme, x.ExecuteParams, x.Administrator);
						}
						else if (x.Package != null)
						{
							handler = new UtilButtonExecutePackageClickHandler(x.Package.FamilyName, x.Package.Alias, x.ExecuteParams, x.Administrator);
						}

						if(handler != null) // 추가 되었다면
						{
							ctrl.Clicked += handler.OnClick;
							buttons.Add(ctrl);
						}
					}
					catch
					{
					}
				});
			}
			catch
			{
			}
			// Returns whatever was built before any failure, so an unreadable folder yields an
			// empty list.
			return buttons;
		}

		public void SetSettingChangedEvent(SettingChangedEventHandler aSettingChangedEvent)
		{
			// Only one handler is kept; a later call replaces the earlier one.
			_SettingChangedEvent = aSettingChangedEvent;
		}

		public bool RestoreDefault()
		{
			return true;
		}

		public bool IsDefault()
		{
			return false;   // 디폴트 아이템이 아님.
		}

		/// <summary>
		/// Both checkbox handlers raise the stored settings-changed handler with this control as
		/// sender. They do nothing when no handler was set.
		/// </summary>
		private void ChkBox_Custom_Checked(object sender, RoutedEventArgs e)
		{
			if (_SettingChangedEvent != null) _SettingChangedEvent(this, e);
		}

		private void ChkBox_Custom_Unchecked(object sender, RoutedEventArgs e)
		{
			if (_SettingChangedEvent != null) _SettingChangedEvent(this, e);
		}

		public bool ImportSettings(object targetResource)
		{
			return false;	// 설정 기능을 제공하지 않음
		}

		public bool ExportSettings(object targetResource)
		{
			return false;	// 설정 기능을 제공하지 않음
		}
	}

	/// <summary>
	/// Enlarges a bound size by 20 percent: 50 becomes 60. The value must be a boxed double,
	/// because it is unboxed directly.
	/// </summary>
	public class UtilButtonMarginConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (double)value * 1.2;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Scales a bound size to 30 percent for the shield overlay: 50 becomes 15.
	/// </summary>
	public class UtilButtonShieldIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (double)value * 0.3;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class UtilLabelMarginConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Turns a number into a left-only margin 10 units larger: 20 gives
			// Thickness(30,0,0,0).
			return new Thickness(System.Convert.ToDouble(value) + 10, 0, 0, 0);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

    /// <summary>
    /// Opens a URI through cmd's start command, elevated with runas when the entry requires
    /// administrator rights.
    /// </summary>
    internal class UtilButtonExecuteURIClickHandler: IUtilButtonClickHandler {
        private string _uriScheme;
        private string _parameter;
        private bool _administratorPrivilege;

        public UtilButtonExecuteURIClickHandler(string uriScheme, string param, bool adminPrivilege) {
            this._uriScheme = uriScheme;
            this._parameter = param;
            this._administratorPrivilege = adminPrivilege;
        }


        public void OnClick(object sender, RoutedEventArgs e) {
            try {
                using (var launcher = new Process {
                    StartInfo = new ProcessStartInfo {
                        FileName = "cmd.exe",
                        Arguments = "/C start " + EscapeForCmd(this._uriScheme + this._parameter),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        WorkingDirectory = System.Environment.CurrentDirectory
                    }
                }) {
                    if (this._administratorPrivilege) {
                        launcher.StartInfo.UseShellExecute = true;
                        launcher.StartInfo.Verb = "runas";
                    }
                    else {
                        // Without shell execution, CreateNoWindow hides the cmd console. The
                        // elevated branch relies on the hidden window style.
                        launcher.StartInfo.UseShellExecute = false;
                    }

                    launcher.Start();
                }
            }
            catch (Exception) {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }

        // escape the characters that cmd.exe treats as command operators
        private static string EscapeForCmd(string value) {
            var escaped = new StringBuilder();
            foreach (char c in value) {
                // Each of these characters gets a caret prefix: "a&b(c)" becomes "a^&b^(c^)".
                // Quotes and percent signs pass through unchanged.
                if ("^&|<>()".IndexOf(c) >= 0) {
                    escaped.Append('^');
                }
                escaped.Append(c);
            }
            return escaped.ToString();
        }
    }

    internal class UtilButtonExecuteFileClickHandler: IUtilButtonClickHandler {
        private string _fileName;
        private string _parameter;
        private bool _administratorPrivilege;

        public UtilButtonExecuteFileClickHandler(string file, string param, bool adminPrivilege) {
            this._fileName = file;
            this._parameter = param;
            this._administratorPrivilege = adminPrivilege;
        }

        public void OnClick(object sender, RoutedEventArgs e) {
            try {
                if (this._administratorPrivilege) {
                    // runas requires UseShellExecute. The working directory is the dashboard
                    // process's current directory.
                    using (Process.Start(new ProcessStartInfo() {
                        UseShellExecute = true,
                        WorkingDirectory = Environment.CurrentDirectory,
                        FileName = this._fileName,
                        Arguments = this._parameter,
                        Verb = "runas"
                    })) { }
                }
                else {
                    using (Process.Start(this._fileName, this._parameter)) { }
                }
            }
            catch (Exception) {
                MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
            }
        }
    }
}
