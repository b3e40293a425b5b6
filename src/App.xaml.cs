using System.Windows;

namespace MEC_Cinematic_Tools
{
	/// <summary>
	/// Interaction logic for App.xaml; the start opens MainWindow.
	/// </summary>
	public partial class App : Application
	{
	}
}
