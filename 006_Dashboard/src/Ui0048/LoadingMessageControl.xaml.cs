/*
 * Code-behind for the loading-state view; its constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ui0048
{
	/// <summary>
	/// LoadingMessageControl.xaml の相互作用ロジック
	/// </summary>
	public partial class LoadingMessageControl : UserControl
	{
		public LoadingMessageControl()
		{
			InitializeComponent();
		}
	}

}
