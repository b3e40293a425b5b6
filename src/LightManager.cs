/*
 * Lists lights and edits their properties, sending each edit as a space-separated text command
 * through the main window's pipe. The create buttons only send a request; a light appears in the
 * list when HandleCommand receives a "NewLight" reply, which adds the light and selects it.
 * Selecting a light rebinds every editor control to a path under SelectedLight, and the
 * value-change handlers turn edits into messages whose first words come from the control's Uid.
 * LoadingWindow mutes outgoing messages while values are being loaded into controls, and Changed
 * stops the three colour boxes and their picker from updating each other in a loop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;

namespace MEC_Cinematic_Tools
{
	/// <summary>
	/// Interaction logic for LightManager.xaml
	/// </summary>
	public partial class LightManager : Window
	{
		/// <summary>
		/// Supplies the pipe for every outgoing message, plus the Dispatcher and the IsClosing flag
		/// used below.
		/// </summary>
		MainWindow _Instance;
		/// <summary>
		/// Every editor binding path starts at this property, so changing it and re-running
		/// SetBinding switches which light the controls edit.
		/// </summary>
		public LightObject SelectedLight { get; set; }
		/// <summary>
		/// Backs the list box, so a list box index is also an index into this collection, which
		/// RemoveLight_Button_Click relies on.
		/// </summary>
		ObservableCollection<LightObject> Lights = new ObservableCollection<LightObject>();
		/// <summary>
		/// While true, the value-change handlers send nothing, so values pushed into controls by
		/// bindings or by XAML setup are not sent back as edits.
		/// </summary>
		private bool LoadingWindow = false;
		/// <summary>
		/// Set while this code itself writes to a picker or to the colour boxes, so the handler
		/// fired by that write knows not to write back.
		/// </summary>
		private bool Changed = false;


		public LightManager(MainWindow Instance)
		{
			_Instance = Instance;
			LoadingWindow = true;

			InitializeComponent();
			// Binding paths such as "SelectedLight.Light.Intensity" resolve against this window.
			this.DataContext = this;

			LightsListBox.ItemsSource = Lights;

			LoadingWindow = false;
        }

        private void CreateSphereLight_Button_Click(object sender, RoutedEventArgs e)
        {
			// Only a request; the list changes when the reply reaches HandleCommand.
			_Instance._commPipe.SendMessage("LightManager CreateSphereLight");
        }

        private void CreateSpotLight_Button_Click(object sender, RoutedEventArgs e)
        {
			_Instance._commPipe.SendMessage("LightManager CreateSpotLight");
		}
        /// <summary>
        /// args[1] selects the subcommand; for "NewLight", args[2] is cast directly to LightType
        /// and args[3] is the light id. For example, args[3] "7" gives a light with id 7.
        /// </summary>
        public void HandleCommand(List<string> args)
        {
			if (args[1] == "NewLight")
            {
				LightType type = (LightType)int.Parse(args[2]);
				int id = int.Parse(args[3]);
				// The change is queued on the main window's dispatcher so the collection and the
				// list box are changed on the UI thread.
				_Instance.Dispatcher.BeginInvoke(new Action(() =>
			   {
				   Lights.Add(new LightObject(id, type));
				   // Selecting the new last item raises SelectionChanged, which binds the editors
				   // to the new light.
				   LightsListBox.SelectedIndex = LightsListBox.Items.Count - 1;
			   }));
			}
        }

        private void MoveToCamera_Button_Click(object sender, RoutedEventArgs e)
        {
			LightObject item = LightsListBox.SelectedItem as LightObject;

			if(item == null)
            {
				return;
            }
			_Instance._commPipe.SendMessage("LightManager MoveToCamera " + item.Id.ToString());
        }

        private void LightsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
			// SelectedIndex is -1 when nothing is selected. A null SelectedLight makes every send
			// handler return early.
			if (LightsListBox.SelectedIndex < 0)
			{
				SelectedLight = null;
				return;
			}
			// Each SetBinding pushes the new light's value into its control and raises that
			// control's change handler. The flag keeps those handlers from sending the loaded
			// values as edits.
			LoadingWindow = true;
			SelectedLight = LightsListBox.SelectedItem as LightObject;

			// The X, Y and Z parts of each colour vector fill the red, green and blue boxes.
			BindingOperations.SetBinding(light_Color_Red, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.Color.X"));
			BindingOperations.SetBinding(light_Color_Green, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.Color.Y"));
			BindingOperations.SetBinding(light_Color_Blue, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.Color.Z"));
			
			BindingOperations.SetBinding(light_EnlightenColor_Red, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.EnlightenColor.X"));
			BindingOperations.SetBinding(light_EnlightenColor_Green, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.EnlightenColor.Y"));
			BindingOperations.SetBinding(light_EnlightenColor_Blue, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.EnlightenColor.Z"));
			
			BindingOperations.SetBinding(light_ParticleColor_Red, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.ParticleColor.X"));
			BindingOperations.SetBinding(light_ParticleColor_Green, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.ParticleColor.Y"));
			BindingOperations.SetBinding(light_ParticleColor_Blue, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.ParticleColor.Z"));

			BindingOperations.SetBinding(light_Intensity, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.Intensity"));
			BindingOperations.SetBinding(light_AttenuationRadius, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.AttenuationRadius"));
			BindingOperations.SetBinding(light_AttenuationOffset, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.AttenuationOffset"));
			BindingOperations.SetBinding(light_Dimmer, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.Dimmer"));
			BindingOperations.SetBinding(light_ShadowDimmer, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.ShadowDimmer"));

			BindingOperations.SetBinding(light_Diffuse, CheckBox.IsCheckedProperty, new Binding("SelectedLight.Light.Diffuse"));
			BindingOperations.SetBinding(light_Specular, CheckBox.IsCheckedProperty, new Binding("SelectedLight.Light.Specular"));
			BindingOperations.SetBinding(light_Radiosity, CheckBox.IsCheckedProperty, new Binding("SelectedLight.Light.Radiosity"));
			BindingOperations.SetBinding(light_CastShadows, CheckBox.IsCheckedProperty, new Binding("SelectedLight.Light.CastShadows"));

			// Disc radius and the two angles are only bound for spot lights; for other types the
			// three boxes are disabled and keep their previous bindings.
			if(SelectedLight.Type == LightType.Spot)
            {
				light_DiscRadius.IsEnabled = true;
				light_InnerAngle.IsEnabled = true;
				light_OuterAngle.IsEnabled = true;
				BindingOperations.SetBinding(light_DiscRadius, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.DiscRadius"));
				BindingOperations.SetBinding(light_InnerAngle, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.InnerAngle"));
				BindingOperations.SetBinding(light_OuterAngle, DecimalUpDown.ValueProperty, new Binding("SelectedLight.Light.OuterAngle"));
			}
			else
            {
				light_DiscRadius.IsEnabled = false;
				light_InnerAngle.IsEnabled = false;
				light_OuterAngle.IsEnabled = false;
			}
			LoadingWindow = false;
		}

        private void RemoveLight_Button_Click(object sender, RoutedEventArgs e)
        {
			if (SelectedLight == null)
				return;

			// The index is read before removal. With three lights, removing index 2 leaves a count
			// of 2, so the last item (index 1) is selected. Removing index 0 keeps index 0, which
			// now holds the next light. Removing the only light matches neither branch.
			int index = LightsListBox.SelectedIndex;
			// The id is read before Remove, because removing the selected item clears the
			// selection, and SelectionChanged then sets SelectedLight to null.
			_Instance._commPipe.SendMessage("LightManager RemoveLight " + SelectedLight.Id.ToString());
			Lights.Remove(SelectedLight);

			if(index >= Lights.Count && Lights.Count > 0)
            {
				LightsListBox.SelectedIndex = Lights.Count - 1;
				return;
			}
			if(index < Lights.Count)
            {
				LightsListBox.SelectedIndex = index;
			}
			
		}

		/// <summary>
		/// Shared handler for the numeric boxes; it sends "&lt;Uid&gt; &lt;id&gt; &lt;value&gt;",
		/// so for light 7 at 2.5 the message is the box's Uid followed by " 7 2.5". It is skipped
		/// while the pipe is receiving data, so values arriving from the other side are not echoed.
		/// </summary>
		public void HandleFloatCommand(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (_Instance._commPipe.IsReceivingData() == true || SelectedLight == null || LoadingWindow == true)
				return;

			DecimalUpDown item = sender as DecimalUpDown;
			if (item.Value == null)
				return;

			string send = item.Uid;
			send += " " + SelectedLight.Id.ToString() + " " + item.Value.ToString();
			_Instance._commPipe.SendMessage(send);
		}
		/// <summary>
		/// If any component is above 1, all three are scaled so the largest becomes 255 and their
		/// ratio is kept. For example, (2, 1, 0.5) gives max 2 and then (255, 127.5, 63.75), which
		/// the byte casts truncate to (255, 127, 63). Otherwise each component is multiplied by
		/// 255, so (0.5, 0.25, 0) gives (127, 63, 0).
		/// </summary>
		private System.Windows.Media.Color convertXYZtoColor(float X, float Y, float Z)
        {
			float max = Math.Max(X, Y);			//find the highest float value
			max = Math.Max(Z, max);		//and store it into the max variable

			if (max > 1.0f)
			{
				float normX = (X / max) * 255;
				float normY = (Y / max) * 255;
				float normZ = (Z / max) * 255;
				return System.Windows.Media.Color.FromRgb((byte)normX, (byte)normY, (byte)normZ);
			}
			else
            {
				return System.Windows.Media.Color.FromRgb((byte)(X * 255), (byte)(Y * 255), (byte)(Z * 255));
			}
		}
		public void handleColorValueChange(string command, DecimalUpDown sender, DecimalUpDown red, DecimalUpDown green, DecimalUpDown blue, ColorPicker picker)
		{
			// Pushes one colour (numeric boxes to game, then to picker). The command is "<command>
			// <id> <r> <g> <b>" and is sent on every box change, even when the picker is driving
			// the boxes, but not while the pipe is receiving data, so values from the game are not
			// echoed back. When Changed is already set, the picker is the source, so it is not
			// written back.
			if (LoadingWindow == true || SelectedLight == null)
				return;
			// A cleared box leaves the whole colour unsent and the picker unchanged.
			if (red.Value == null || green.Value == null || blue.Value == null)
				return;

			// For command "LightManager Color" and light 7, this builds "LightManager Color 7 "
			// followed by the red, green and blue box values.
			command += " " + SelectedLight.Id.ToString() +
				" " + red.Value.ToString() +
				" " + green.Value.ToString() +
				" " + blue.Value.ToString();
			if (_Instance._commPipe.IsReceivingData() == false)
				_Instance._commPipe.SendMessage(command);
			if (Changed)
				return;

			// The picker's SelectedColorChanged handler sees Changed and returns, so the boxes are
			// not rewritten from the byte-rounded colour.
			Changed = true;
			picker.SelectedColor = convertXYZtoColor((float)red.Value, (float)green.Value, (float)blue.Value);
			Changed = false;
		}
		/// <summary>
		/// Converts the picker's bytes back to floats scaled by its Intensity. R = 255 at intensity
		/// 2 gives 2.0, and G = 128 gives 128 / 255 * 2 ≈ 1.004. A box write that reaches
		/// handleColorValueChange still sends, but it does not write back to the picker while
		/// Changed is set.
		/// </summary>
		public void handlePickerColorChange(ColorPicker picker, DecimalUpDown red, DecimalUpDown green, DecimalUpDown blue)
		{
			if (LoadingWindow == true || Changed == true)
				return;
			Changed = true;
			red.Value = (decimal)(picker.SelectedColor.R / 255.0f * picker.Intensity);
			green.Value = (decimal)(picker.SelectedColor.G / 255.0f * picker.Intensity);
			blue.Value = (decimal)(picker.SelectedColor.B / 255.0f * picker.Intensity);
			Changed = false;
		}
		/// <summary>
		/// Does not check Changed. It uses the intensity carried by the event rather than reading
		/// it from the picker.
		/// </summary>
		public void handlePickerIntensityChange(float intensity, ColorPicker picker, DecimalUpDown red, DecimalUpDown green, DecimalUpDown blue)
		{
			if (LoadingWindow == true)
				return;
			Changed = true;
			red.Value = (decimal)(picker.SelectedColor.R / 255.0f * intensity);
			green.Value = (decimal)(picker.SelectedColor.G / 255.0f * intensity);
			blue.Value = (decimal)(picker.SelectedColor.B / 255.0f * intensity);
			Changed = false;
		}

		private void light_Color_Red_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Each colour group routes its red box, picker colour and picker intensity events to
			// the shared helpers, with its own command prefix and controls.
			handleColorValueChange("LightManager Color", sender as DecimalUpDown, light_Color_Red, light_Color_Green, light_Color_Blue, light_Color_Picker);
		}

		private void light_Color_Picker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			handlePickerColorChange(sender as ColorPicker, light_Color_Red, light_Color_Green, light_Color_Blue);
		}

		private void light_Color_Picker_IntensityChanged(object sender, RoutedPropertyChangedEventArgs<float> e)
		{
			handlePickerIntensityChange(e.NewValue, sender as ColorPicker, light_Color_Red, light_Color_Green, light_Color_Blue);
		}

		private void light_EnlightenColor_Red_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			handleColorValueChange("LightManager EnlightenColor", sender as DecimalUpDown, light_EnlightenColor_Red, light_EnlightenColor_Green, light_EnlightenColor_Blue, light_EnlightenColor_Picker);
		}

		private void light_EnlightenColor_Picker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			handlePickerColorChange(sender as ColorPicker, light_EnlightenColor_Red, light_EnlightenColor_Green, light_EnlightenColor_Blue);
		}

		private void light_EnlightenColor_Picker_IntensityChanged(object sender, RoutedPropertyChangedEventArgs<float> e)
		{
			handlePickerIntensityChange(e.NewValue, sender as ColorPicker, light_EnlightenColor_Red, light_EnlightenColor_Green, light_EnlightenColor_Blue);
		}

		private void light_ParticleColor_Red_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			handleColorValueChange("LightManager ParticleColor", sender as DecimalUpDown, light_ParticleColor_Red, light_ParticleColor_Green, light_ParticleColor_Blue, light_ParticleColor_Picker);
		}

		private void light_ParticleColor_Picker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			handlePickerColorChange(sender as ColorPicker, light_ParticleColor_Red, light_ParticleColor_Green, light_ParticleColor_Blue);
		}

		private void light_ParticleColor_Picker_IntensityChanged(object sender, RoutedPropertyChangedEventArgs<float> e)
		{
			handlePickerIntensityChange(e.NewValue, sender as ColorPicker, light_ParticleColor_Red, light_ParticleColor_Green, light_ParticleColor_Blue);
		}

		/// <summary>
		/// Shared check box handler; it sends "&lt;Uid&gt; &lt;id&gt; 1" when checked and
		/// "&lt;Uid&gt; &lt;id&gt; 0" when unchecked, under the same guards as HandleFloatCommand.
		/// </summary>
		public void HandleBoolCommand(object sender, RoutedEventArgs e)
		{
			if (_Instance._commPipe.IsReceivingData() == true || SelectedLight == null || LoadingWindow == true)
				return;

			CheckBox item = sender as CheckBox;

			string send = item.Uid;
			send += " " + SelectedLight.Id.ToString() + " " + (item.IsChecked.Value ? "1" : "0");
			_Instance._commPipe.SendMessage(send);
		}

        private void Window_Closing(object sender, CancelEventArgs e)
        {
			if (_Instance.IsClosing == true)
				return;

			// Closing is turned into hiding, so the same instance keeps its light list; the window
			// only really closes while the main window's IsClosing is true.
			e.Cancel = true;
			Hide();
		}
    }
}
