/*
 * Provides the settings panel, which is bound to a shared dashboard data context. The constructor
 * sets the skin radio buttons from that context and shows or hides the administrator section. When
 * not elevated, it disables the admin button and a background check re-enables it for members of
 * the local Administrators group. Skin changes save the user settings XML at once. The admin
 * button saves too, starts the settings executable elevated, and shuts this instance down. Export
 * and import move the admin settings XML through file dialogs, and on a failed import the item
 * visibility list is put back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using Dashboard.Common;

namespace Dashboard
{
	///	UserControlSettings.xaml !Interaction logic
	public partial class UserControlSettings : UserControl
	{
		/// <summary>
		/// One shared view model: it becomes this control's DataContext, is the source of the
		/// version labels' bindings, and is what the skin, admin, export and import handlers write
		/// to XML.
		/// </summary>
		private DashboardDateContext	_DashboardDataContext;

		public UserControlSettings(ref DashboardDateContext dashboardDataContext)
		{
			InitializeComponent();

			// With a null context the constructor stops right after InitializeComponent, so the
			// radio buttons, admin controls, version row, OSS button and help button captions keep
			// their XAML defaults.
			if (dashboardDataContext == null)
			{
				return;
			}

			_DashboardDataContext = dashboardDataContext;
			this.DataContext = _DashboardDataContext;

			//	Skin selection
			if (_DashboardDataContext.SkinBusinessField == SkinType.SKIN_BUSINESS)
			{
				// If the skin value is neither business nor field, both radio buttons keep their
				// XAML state.
				this.RadioSkinBusiness.IsChecked = true;
				this.RadioSkinField.IsChecked = false;
			}
			else if (_DashboardDataContext.SkinBusinessField == SkinType.SKIN_FIELD)
			{
				this.RadioSkinBusiness.IsChecked = false;
				this.RadioSkinField.IsChecked = true;
			}

			if (_DashboardDataContext.DisplayAdminSetting)
			{
				//	Administrator settings
				this.AdminSetButton.IsEnabled = false;
				// When DisplayAdminSetting is set, the button stays disabled and the admin message
				// and stack are shown. Otherwise the stack is collapsed, and the button is
				// disabled only when not elevated.
				this.AdminSetMessage.Visibility = Visibility.Visible;
				this.AdminSetStack.Visibility = Visibility.Visible;

			}
			else
			{
				//	When you start normally, disable it once
				if(!CheckAdmin.IsRunAsAdmin())
				{
					this.AdminSetButton.IsEnabled = false;

					// The UI thread's context is captured before Task.Run so the background result
					// can be posted back; WPF controls may only be changed on the thread that owns
					// them.
					SynchronizationContext context = SynchronizationContext.Current;

					System.Threading.Tasks.Task.Run(() =>
					{
						try
						{
							// Check if the user is in the "Admin" group
							using (var principalContext = new PrincipalContext(ContextType.Machine))
							{
								UserPrincipal user = UserPrincipal.Current;
								// S-1-5-32-544 is the well-known SID of the built-in local
								// Administrators group, so the lookup does not depend on the
								// group's localized name.
								GroupPrincipal group = GroupPrincipal.FindByIdentity(principalContext, "S-1-5-32-544");

								// The button is re-enabled only on a positive membership check;
								// any exception is swallowed and the button stays disabled.
								if (user.IsMemberOf(group))
								{
									context.Post((cmd) => {
										AdminSetButton.IsEnabled = true;
									}, null);
								}
							}
						}
						catch (Exception)
						{
						}
					});
				}

				this.AdminSetStack.Visibility = Visibility.Collapsed;
			}

			//	version information
			DiplayVersionInfo();

			// The OSS button is shown only when the license viewer executable sits in the same
			// folder as the running assembly.
			OSSButton.Visibility = File.Exists(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "OSSLicenseViewer.exe")) ? Visibility.Visible : Visibility.Collapsed;

			// Each help button's caption becomes its title label's text followed by its own XAML
			// text.
			this.UIItemHelpButton.Content = this.UIItemTitle.Content.ToString() + this.UIItemHelpButton.Content.ToString();
			this.UIItemVersionHelpButton.Content = this.UIItemVersion.Content.ToString() + this.UIItemVersionHelpButton.Content.ToString();

		}


		//	version information
		private void DiplayVersionInfo()
		{
			// Package.Current throws when the process has no package identity; the empty catch
			// then leaves VersionGrid without a row or labels.
			try
			{
				Windows.ApplicationModel.PackageVersion version = Windows.ApplicationModel.Package.Current.Id.Version;
				string versionInfo = string.Format("{0}.{1}.{2}.{3}",
					version.Major, version.Minor, version.Build, version.Revision);

				System.Windows.Controls.Label label1 = new System.Windows.Controls.Label();
				System.Windows.Controls.Label label2 = new System.Windows.Controls.Label();

				label1.Content				= Dashboard.Properties.Resources.FRAMEWORK_APP_NAME;
				label2.Content				= versionInfo;
				label1.HorizontalAlignment	= HorizontalAlignment.Left;
				label2.HorizontalAlignment	= HorizontalAlignment.Left;
				label1.FontWeight			= FontWeights.SemiBold;
				label2.FontWeight			= FontWeights.SemiBold;

				// The OneWay binding lets both labels follow later changes to the context's normal
				// text font size.
				Binding bindingFontSize = new Binding();
				bindingFontSize.Source = _DashboardDataContext;
				bindingFontSize.Path = new PropertyPath("StyleTextFontSizeNormal");
				bindingFontSize.Mode = BindingMode.OneWay;
				bindingFontSize.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

				BindingOperations.SetBinding(label1, Control.FontSizeProperty, bindingFontSize);
				BindingOperations.SetBinding(label2, Control.FontSizeProperty, bindingFontSize);

				Binding bindingFontColor = new Binding();
				bindingFontColor.Source = _DashboardDataContext;
				bindingFontColor.Path = new PropertyPath("StyleLabelMainColor");
				bindingFontColor.Mode = BindingMode.OneWay;
				bindingFontColor.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

				// The StyleLabelMainColor value is applied as the labels' whole Style, not as a
				// single brush.
				BindingOperations.SetBinding(label1, Control.StyleProperty, bindingFontColor);
				BindingOperations.SetBinding(label2, Control.StyleProperty, bindingFontColor);

				// A new row is added on each call, but both labels go to row 0: the app name in
				// column 0 and the version in column 2.
				System.Windows.Controls.RowDefinition rowDefinition = new RowDefinition();
				VersionGrid.RowDefinitions.Add(rowDefinition);

				label1.SetValue(Grid.RowProperty, 0);
				label1.SetValue(Grid.ColumnProperty, 0);

				label2.SetValue(Grid.RowProperty, 0);
				label2.SetValue(Grid.ColumnProperty, 2);

				VersionGrid.Children.Add(label1);
				VersionGrid.Children.Add(label2);

			}
			catch (Exception)
			{
			}
		}

		//	skin selection 
		private void RadioSkinBusiness_Checked(object sender, RoutedEventArgs e)
		{
			// Checking one skin unchecks the other and saves the user settings right away, so no
			// separate save step is needed.
			_DashboardDataContext.Skin = SkinType.SKIN_BUSINESS;
			RadioSkinField.IsChecked = false;

			UserSettingXML userSettingXML = new UserSettingXML();
			userSettingXML.MakeXMLFile(_DashboardDataContext);
		}

		private void RadioSkinField_Checked(object sender, RoutedEventArgs e)
		{
			_DashboardDataContext.Skin = SkinType.SKIN_FIELD;
			RadioSkinBusiness.IsChecked = false;

			UserSettingXML userSettingXML = new UserSettingXML();
			userSettingXML.MakeXMLFile(_DashboardDataContext);
		}

		private void AdminSetting_Click(object sender, RoutedEventArgs e)
		{
			// User settings are written before the launch, because a successful launch shuts this
			// instance down right after.
			UserSettingXML userSettingXML = new UserSettingXML();
			userSettingXML.MakeXMLFile(_DashboardDataContext);

			try
			{
				var psInfo = new ProcessStartInfo();
				psInfo.FileName = @"LorvolinPcSettings.exe";
				psInfo.Arguments = App.ADMIN_MODE;
				// The "RunAs" verb asks the shell to start the process elevated through the UAC
				// prompt; Process.Start can return null when no new process is created.
				psInfo.Verb = "RunAs";
				using (var p = Process.Start(psInfo))
				{
					if (p != null)
					{
						// DieSoon is set on the shared context before Shutdown, marking it for the
						// shutdown that follows.
						_DashboardDataContext.DieSoon = true;
						Application.Current.Shutdown(0);
					}
					else
					{
						// A null process gets one of two messages, chosen by whether this instance
						// is already elevated.
						if (CheckAdmin.IsRunAsAdmin())
						{
							MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_ADMINMODE, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
						}
						else
						{
							MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_ADMINMODE2, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
						}
					}
				}
			}
			catch (Win32Exception ee)
			{
				// Codes 5 and 1312 show the settings-failure message, 1223 shows nothing, and any
				// other code shows the launch-failure message.
				if (ee.NativeErrorCode == 5 || ee.NativeErrorCode == 1312)
				{
					MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ADMIN_SETTINGS_FAILED_GETLASTERROR_5, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
				}
				else if (ee.NativeErrorCode != 1223)	//	1223: the user declined the elevation prompt
				{
					MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
				}
			}
			catch (Exception)
			{
				MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
			}
		}

		//	export setting
		private void ExportButton_Click(object sender, RoutedEventArgs e)
		{
			// The export folder under the common application data path is created only if missing.
			// Protection is turned on, inherited rules are kept as explicit copies, and
			// BUILTIN\Users gets full control, inherited by subfolders and files. Any failure is
			// ignored and the dialog still opens.
			string strDir = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
					"Lorvolin",
					"Lorvolin PC Settings Utility");
			if (!Directory.Exists(strDir))
			{
				try
				{
					Directory.CreateDirectory(strDir);
					DirectorySecurity secDir = Directory.GetAccessControl(strDir);
					secDir.SetAccessRuleProtection(true, true);
					FileSystemAccessRule accrule = new FileSystemAccessRule("BUILTIN\\Users", FileSystemRights.FullControl,
						InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
						PropagationFlags.None, AccessControlType.Allow);
					bool writeAllowed = false;
					secDir.ModifyAccessRule(AccessControlModification.Add, accrule, out writeAllowed);
					Directory.SetAccessControl(strDir, secDir);
				}
				catch (Exception)
				{
				}
			}

			Microsoft.Win32.SaveFileDialog SFDialog = new Microsoft.Win32.SaveFileDialog();
			SFDialog.OverwritePrompt = true;
			// The suggested name is only the file-name part of the settings temp file constant.
			SFDialog.FileName = System.IO.Path.GetFileName(CommonConstant.SETTING_TEMPFILE_NAME);
			SFDialog.FilterIndex = 1;
			SFDialog.Filter = "Xml Files (.xml)|*.xml";
			SFDialog.InitialDirectory = strDir;
			// ShowDialog returns bool?; comparing it to true treats both cancel and null as "do
			// nothing".
			if ((bool)(SFDialog.ShowDialog() == true))
			{
				string filepath = SFDialog.FileName;
				AdminSettingXML settingConfig = new AdminSettingXML();
				if (settingConfig.MakeXMLFile(_DashboardDataContext, filepath))
				{
					//	Export( Successfully completed )
					MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_SUCCESS_EXPORT, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME);
				}
				else
				{
					//	Export( Export failed )
					MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_EXPORT, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME);
				}
			}
		}

		//	import setting
		private void ImportButton_Click(object sender, RoutedEventArgs e)
		{
			string strDir = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
					"Lorvolin",
					"Lorvolin PC Settings Utility");
			Microsoft.Win32.OpenFileDialog OFDialog = new Microsoft.Win32.OpenFileDialog();
			OFDialog.FileName = System.IO.Path.GetFileName(CommonConstant.SETTING_TEMPFILE_NAME);
			OFDialog.FilterIndex = 1;
			OFDialog.Filter = "Xml Files (.xml)|*.XML";
			OFDialog.InitialDirectory = strDir;
			if ((bool)(OFDialog.ShowDialog() == true))
			{
				// Save the current settings temporarily
				System.Collections.Generic.List<UIItemVisibilityInfo> TempUIItemVisibilityInfoList = new System.Collections.Generic.List<UIItemVisibilityInfo>(_DashboardDataContext._UIItemVisibilityInfoList);

				// Remove the current settings first
				_DashboardDataContext._UIItemVisibilityInfoList.Clear();

				// import Try
				AdminSettingXML ImportXML = new AdminSettingXML();
				bool bret = false;
				// The field is passed by ref, so RestoreDataFromXML can swap the context object
				// itself.
				bret = ImportXML.RestoreDataFromXML(ref _DashboardDataContext, OFDialog.FileName);

				// Restore your original settings if the import fails
				if (false == bret)
				{
					// On failure the snapshot items are appended back in their original order and
					// the settings temp file is rewritten from the restored list.
					foreach (UIItemVisibilityInfo v in TempUIItemVisibilityInfoList)
					{
						_DashboardDataContext._UIItemVisibilityInfoList.Add(v);
					}
					ImportXML.MakeXMLFile(_DashboardDataContext, CommonConstant.SETTING_TEMPFILE_NAME);
				}

				// Discard temporary data
				TempUIItemVisibilityInfoList.Clear();
				TempUIItemVisibilityInfoList = null;

				if (false == bret)
				{
					//	Import( Import failed )
					MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_IMPORT, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME);
					return;
				}

				// Now you can successfully overwrite user settings
				_DashboardDataContext.ImportSetting = true;

				// Overwriting user settings
				bret = false;
				bret = ImportXML.MakeXMLFile(_DashboardDataContext, CommonConstant.SETTING_TEMPFILE_NAME);
				if (bret)
				{
					//	Import( Importing is complete.)
					MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_SUCCESS_IMPORT, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME);
				}
				else
				{
					//	Import( Import failed )
					//	Even if it fails, it will be restored to the previous state, so make a message
					MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_IMPORT, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME);
				}

				_DashboardDataContext.ImportSetting = false;
			}
		}

		//	help
		private void ButtonHelp_Clicked(object sender, RoutedEventArgs e)
		{
			_DashboardDataContext.OpenHelpFile(Dashboard.Properties.Resources.FRAMEWORK_HELPLINK_SETTINGS);
		}

		//	help
		private void ButtonVersion_Clicked(object sender, RoutedEventArgs e)
		{
			_DashboardDataContext.OpenHelpFile(Dashboard.Properties.Resources.FRAMEWORK_HELPLINK_VERSION);
		}

		//	OSS
		private void OSS_Click(object sender, RoutedEventArgs e)
		{
			try 
			{
				// Disposing the Process object only frees its handle; the viewer keeps running
				// after the using block ends.
				using (var process = new System.Diagnostics.Process())
				{
					process.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "OSSLicenseViewer.exe");
					process.Start();
				}
			}
			catch
			{
				MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_APP_LAUNCH_FAILED, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
			}
		}
	}
}
