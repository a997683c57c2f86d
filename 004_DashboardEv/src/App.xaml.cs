using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace DashboardEv
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            int ret = -1;

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("& 'LorvolinPcSettings.exe'");
                foreach (string arg in e.Args)
                {
                    sb.Append(' ');
                    sb.Append(QuotePowerShellLiteral(arg));
                }

                string encodedCommand = Convert.ToBase64String(Encoding.Unicode.GetBytes(sb.ToString()));

                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    Arguments = "-EncodedCommand " + encodedCommand,
                    FileName = "PowerShell.exe",
                    Verb = "Open",
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                    UseShellExecute = true
                });

                ret = 0;
            }
            catch (Exception)
            {
                ret = -1;
            }

            this.Shutdown(ret);
        }

        private static string QuotePowerShellLiteral(string value)
        {
            StringBuilder quoted = new StringBuilder("'");
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B')
                {
                    quoted.Append(c);
                }
                quoted.Append(c);
            }
            quoted.Append('\'');
            return quoted.ToString();
        }
    }
}
