using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.MemoryMappedFiles;
using System.Windows;
using System.Windows.Threading;

namespace MEC_Cinematic_Tools
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		public CommPipe _commPipe;
		public bool IsClosing { get; set; }
		public VisualOverrides Overrides { get; set; }
		public OutdoorLightComponent OutdoorLight { get; set; }
		public TonemapComponent Tonemap { get; set; }

		LightManager _lightManager;
		MemoryMappedFile _visuals;
		MemoryMappedViewAccessor _overridesView;
		MemoryMappedViewAccessor _outdoorView;
		MemoryMappedViewAccessor _tonemapView;
		DispatcherTimer _visualsTimer;

		public MainWindow()
		{
			Overrides = new VisualOverrides();
			OutdoorLight = new OutdoorLightComponent();
			Tonemap = new TonemapComponent();

			InitializeComponent();
			this.DataContext = this;

			// The Light Manager is made once and hidden; its button shows it.
			_lightManager = new LightManager(this);
			_commPipe = new CommPipe(HandleMessage);

			// Whichever of the game and this program starts first creates the memory. The layout:
			// overrides at 0 (12 bytes), outdoor light at 16 (288 bytes), tonemap at 304 (336 bytes).
			_visuals = MemoryMappedFile.CreateOrOpen("MEC_Cinematic_Tools_Visuals", 1024);
			_overridesView = _visuals.CreateViewAccessor(0, 12);
			_outdoorView = _visuals.CreateViewAccessor(16, 288);
			_tonemapView = _visuals.CreateViewAccessor(304, 336);

			_visualsTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
			_visualsTimer.Tick += VisualsTimer_Tick;
			_visualsTimer.Start();
		}

		private void HandleMessage(List<string> args)
		{
			// Runs on the pipe's thread; the Light Manager moves its own work to the dispatcher.
			if (args[0] == "LightManager")
				_lightManager.HandleCommand(args);
		}

		private void VisualsTimer_Tick(object sender, EventArgs e)
		{
			// An overridden component is written, so the game takes the values edited here; the
			// others are read, so the window shows the game's values.
			Overrides.Write(_overridesView);

			if (Overrides.m_outdoorOverride)
				OutdoorLight.Write(_outdoorView);
			else
				OutdoorLight.Read(_outdoorView);

			if (Overrides.m_tonemapOverride)
				Tonemap.Write(_tonemapView);
			else
				Tonemap.Read(_tonemapView);
		}

		private void LightManager_Button_Click(object sender, RoutedEventArgs e)
		{
			_lightManager.Show();
			_lightManager.Activate();
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// The Light Manager only hides while IsClosing is false, and a hidden window would keep
			// the program running.
			IsClosing = true;
			_lightManager.Close();
			_commPipe.Close();
		}
	}
}
