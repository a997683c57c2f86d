/*
 * Builds the license list shown in the window. Each entry in the window's resource dictionary
 * supplies a name (its key) and, through its value, the name of a string resource that holds the
 * license text.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace OSSLicenseViewer
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Title = OSSLicenseViewer.Properties.Resources.APP_NAME + " - " + OSSLicenseViewer.Properties.Resources.OSS;

            var datas = new List<OSSLicenseData>();
            foreach (string key in Resources.Keys)
            {
                // A null value or a missing string resource falls back to empty text, so the entry
                // still appears with its name.
                var val = Resources[key]?.ToString() ?? "";
                var text = OSSLicenseViewer.Properties.Resources.ResourceManager.GetString(val) ?? "";
                datas.Add(new OSSLicenseData(key, text));
            }
            listViewOSS.ItemsSource = datas;
        }
    }

    public class OSSLicenseData
    {
        public OSSLicenseData(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }
        public string Text { get; }
    }
}
