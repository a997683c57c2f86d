using Dashboard;
using Dashboard.Common;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Dashboard.Properties;
using System.Windows;
using Microsoft.Win32;

namespace Dashboard
{
	public partial class App : Application
	{
		public class SafeMethods
		{
			[DllImport("User32.dll", EntryPoint = "SendMessage")]
			public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
			[DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
			public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		}

		// single start prevent
		private MultipleInstancePreventer preventer;
		private MultipleInstancePreventer preventerAdmin;
		private MultipleInstancePreventer preventerAdminMode;

		// option type
		public const string DEBUG_MODE = "/DebugMode";					// debugging mode
		public const string ADMIN_MODE = "/AdminMode";					// admin mode
		public const string RESTORE_DEFAULT_MODE = "/RestoreDefault:";	// Restore default mode

		// option type
		private bool bRunAsAdmin;	// Admin mode execution status

        public bool AdminMode;					// Administrator mode execution status
        public bool DebugMode;					// Debug mode operation status
        public bool RestoreDefaultMode;			// Default mode runtime status
        public string RestoreDefaultTarget = "";   // When returning to default mode as an argument

        private void OnStartup(object sender, StartupEventArgs e)	//	CommandShell execution file
        {
            new Dashboard.Common.ForegroundWindow();
            
            bool bRet = false;

            bRunAsAdmin = CheckAdmin.IsRunAsAdmin();    //	Get administrator information at startup

            bool bDuplication = false;


			// Create Client Model instance to get argument
			PDAliasClientModel client = new PDAliasClientModel(e.Args);

			switch (client.Command)
			{
				case PDAliasClientModel.Commands.StartUp:
					try
					{
						using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Lorvolin\PPcSet", true))
						{
							key.SetValue("Startup", 1);
						}
					}
					catch (Exception)
					{
						// Ignore
					}

					// Launched in the background (Startup)
					new TopPage(false,
						false,
						false,
						null,
						PDAliasClientModel.Commands.StartUp.ToString(),
						null,
						null);

					return;

				case PDAliasClientModel.Commands.Toast:
					// Activate the recipient's window
					try
					{
						string className = client.CommandArgs[0];
						if (className == null)
						{
							className = "";
						}
						string windowName = client.CommandArgs[1];
						if (windowName == null)
						{
							windowName = "";
						}
						uint message = uint.Parse(client.CommandArgs[2]);

						IntPtr handle = SafeMethods.FindWindow(className, windowName);
						if (handle != IntPtr.Zero)
						{
							SafeMethods.SendMessage(handle, message, new IntPtr(1), IntPtr.Zero);
						}
					}
					catch (Exception)
					{
					}

					// End
					Shutdown(0);
					return;

			}

			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Lorvolin\PPcSet"))
			{
				try
				{
					object regVal = key.GetValue("Startup");
					if (regVal == null)
					{
						using (Process runProcess = System.Diagnostics.Process.Start("LorvolinPcSettings.exe", "/StartUp"))
						{
							runProcess.WaitForExit(10000);  //	10Second
						}
					}
					else
					{
						if (int.Parse(regVal.ToString()) != 1)
						{
							using (Process runProcess = System.Diagnostics.Process.Start("LorvolinPcSettings.exe", "/StartUp"))
							{
								runProcess.WaitForExit(10000);  //	10Second
							}
						}
					}
				}
				catch (Exception)
				{
					// Ignore
				}
			}


			// If the signed-in user is different, output a message and terminate
			if (string.Compare(System.Environment.UserName, SigninUser.Name(), false) != 0)
			{
				MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ADMIN_SETTINGS_FAILED_GETLASTERROR_5, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK);
				Shutdown(0);
				return;
			}

			// Set it if it's an argument
			if (client.Communicate())
			{
				Shutdown(client.ExitCode);
				return;
			}

			switch (client.Command)
			{
				case PDAliasClientModel.Commands.Off:       // main app don't send exit
				case PDAliasClientModel.Commands.Post:
				case PDAliasClientModel.Commands.Toast:
					Shutdown(0);
					return;
				case PDAliasClientModel.Commands.Debug:
					DebugMode = true;
					break;
				case PDAliasClientModel.Commands.Admin:
					if (bRunAsAdmin)
					{
						AdminMode = true;
					}
					break;
				case PDAliasClientModel.Commands.Default:
				case PDAliasClientModel.Commands.DefaultAll:
					RestoreDefaultMode = true;
					RestoreDefaultTarget = client.SubCommand;
					break;
			}

            //	app mode
            if (bRunAsAdmin)
            {
                if (AdminMode == true)
                {
                    //	Administrator mode has been requested.
                    //	In the admin mode startup state, 
                    //	1) Admin mode boot, 2) Admin mode termination, 3) Business / field startup, 4) Business / field termination 
                    //	cannot be done at the same time

                    //	debug mode?
                    preventer = new MultipleInstancePreventer("LorvolinDashboard");
                    bRet = preventer.PreventAndRelease();
                    if (bRet == false)
                    {
                        //	Debug mode running
                        bDuplication = true;
                    }

                    preventerAdmin = new MultipleInstancePreventer("LorvolinDashboardAdmin");
                    bRet = preventerAdmin.PreventAndRelease();
                    if (bRet == false)
                    {
                        //	Admin mode running
                        bDuplication = true;
                    }

                    //	Admin mode start mode prevention
                    preventerAdminMode = new MultipleInstancePreventer("LorvolinDashboardAdminMode");
                    bRet = preventerAdminMode.Prevent();
                }
                else
                {
                    //	debug mode?
                    preventer = new MultipleInstancePreventer("LorvolinDashboard");
                    bRet = preventer.PreventAndRelease();
                    if (bRet == false)
                    {
                        //	Debug mode running
                        bDuplication = true;
                    }

                    //	Admin mode?
                    preventerAdmin = new MultipleInstancePreventer("LorvolinDashboardAdmin");
                    bRet = preventerAdmin.Prevent();
                    if (bRet == true)
                    {
                        //	To restart after closing board => Remove prevention processing if already running checking dashboard mode(about 10 times)onward
                        preventerAdminMode = new MultipleInstancePreventer("LorvolinDashboardAdminMode");
                        bRet = preventerAdminMode.PreventAndRelease();
                    }
                }
            }
            else
            {

                //	If there is a request to reset the default mode, 
                //	only admins are allowed(fixed at start)
                if (RestoreDefaultMode == true)
                {
                    MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_RESTORE_DEFAULT, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    Application.Current.Shutdown(0);
                    return;
                }


                //	debug mode?
                preventer = new MultipleInstancePreventer("LorvolinDashboard");
                bRet = preventer.Prevent();
                if (bRet == true)
                {
                    //	Processing to prevent admin mode from starting
                    //	Even if it fails here, it will make sure that it fails in the future. Therefore, there is no particular problem. 
                    //	This is true even if the preventer itself is released.
                    preventerAdminMode = new MultipleInstancePreventer("LorvolinDashboardAdminMode");
                    bRet = preventerAdminMode.PreventAndRelease();
                }

                //	Admin mode?
                if (bRet == true)
                {
                    preventerAdmin = new MultipleInstancePreventer("LorvolinDashboardAdmin");
                    bRet = preventerAdmin.PreventAndRelease();
                }
            }


            //	Dual startup is not possible
            if (bDuplication == true)
            {
				const int processLaunchRetryMax = 10;
				int processLaunchRetryCnt = processLaunchRetryMax;

                MessageSendMySelf sendMessageSendMySelf = new MessageSendMySelf();
				while (sendMessageSendMySelf.SendMessage(16u))
				{
					if (--processLaunchRetryCnt <= 0)
					{
						//	 If the retry fails beyond this point, terminate it because it is an administrator actually running as a guest startup
						Application.Current.Shutdown(0);
						return;
					}

					System.Threading.Thread.Sleep(500);
				}

			}

			if(!bRet)
            {
                //	Output a message to admin mode or guest mode that it is running.
                if (RestoreDefaultMode == false)
                {
                    MessageSendMySelf sendMessageSendMySelf = new MessageSendMySelf();
                    sendMessageSendMySelf.SendMessage(32778u);
                }
                else
                {
                    //	Restore default mode is normally rejected because it is already running or is running in admin mode.
                    MessageBox.Show(Dashboard.Properties.Resources.FRAMEWORK_ERROR_RESTORE_DEFAULT2, Dashboard.Properties.Resources.FRAMEWORK_APP_NAME, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

                Application.Current.Shutdown(0);
                return;
            }
			
			switch (client.Command)
			{
				case PDAliasClientModel.Commands.Get:
				case PDAliasClientModel.Commands.Set:
					// start as single command
					TopPage topw0 = new TopPage(this.AdminMode,
						this.DebugMode,
						false,
						null,
						client.Command.ToString(),
						client.SubCommand,
						client.CommandArgs);
					topw0.Show();
				break;

				case PDAliasClientModel.Commands.On:
					if (string.IsNullOrEmpty(client.SubCommand))
					{
						// Launch normally
						TopPage normalTop = new TopPage(this.AdminMode,
							this.DebugMode,
							this.RestoreDefaultMode,
							this.RestoreDefaultTarget,
							null,
							null,
							null);
						normalTop.Show();
					}
					else
					{
						string[] options = Regex.Replace(client.SubCommand, @"^[/-](.*)$", "$1").Split(',');
						string uiitemVisibility = options.ElementAtOrDefault(0);
						string gyroResetMode = options.ElementAtOrDefault(1);
						string errorHandlingMode = options.ElementAtOrDefault(2);

						// Opened with additional specifications
						TopPage topwAddParam = new TopPage(this.AdminMode,
							this.DebugMode,
							this.RestoreDefaultMode,
							this.RestoreDefaultTarget,
							null,
							null,
							null,
							uiitemVisibility,
							gyroResetMode,
							errorHandlingMode);
						topwAddParam.Show();
					}
					break;

				default:
					// Launch normally
					TopPage topw = new TopPage(this.AdminMode,
						this.DebugMode,
						this.RestoreDefaultMode,
						this.RestoreDefaultTarget,
						null,
						null,
						null);
					topw.Show();
					break;
			}
		}

        private void OnExit(object sender, ExitEventArgs e)
        {
            if (preventer != null)
            {
                preventer.Release();
            }

            if (preventerAdmin != null)
            {
                preventerAdmin.Release();
            }
		}
	}
}
