// Stand-in for the Xceed toolkit's ColorPicker: a swatch, a #RRGGBB box and an intensity slider,
// with only the members that MEC_Cinematic_Tools uses.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class ColorPicker : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

        public static readonly DependencyProperty IntensityProperty = DependencyProperty.Register(
            "Intensity", typeof(float), typeof(ColorPicker),
            new FrameworkPropertyMetadata(1.0f, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIntensityChanged));

        public static readonly RoutedEvent IntensityChangedEvent = EventManager.RegisterRoutedEvent(
            "IntensityChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<float>), typeof(ColorPicker));

        private readonly Border m_swatch = new Border { Width = 24, Height = 20, Margin = new Thickness(2), BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
        private readonly TextBox m_hexBox = new TextBox { Width = 70, Margin = new Thickness(2) };
        private readonly Slider m_intensitySlider = new Slider { Width = 100, Minimum = 0, Maximum = 10, Margin = new Thickness(2) };

        public ColorPicker()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(m_swatch);
            panel.Children.Add(m_hexBox);
            panel.Children.Add(m_intensitySlider);
            Content = panel;

            // The real Xceed ColorPicker has no Intensity property; only this stub adds one.
            ShowColor(SelectedColor);
            m_intensitySlider.Value = Intensity;
            m_hexBox.TextChanged += HexBox_TextChanged;
            m_intensitySlider.ValueChanged += (sender, e) => Intensity = (float)e.NewValue;
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public float Intensity
        {
            get { return (float)GetValue(IntensityProperty); }
            set { SetValue(IntensityProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public event RoutedPropertyChangedEventHandler<float> IntensityChanged
        {
            add { AddHandler(IntensityChangedEvent, value); }
            remove { RemoveHandler(IntensityChangedEvent, value); }
        }

        private void ShowColor(Color color)
        {
            m_swatch.Background = new SolidColorBrush(color);
            string hex = string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
            // The box is left alone when it already holds this colour, so typing is not disturbed.
            if (!string.Equals(m_hexBox.Text, hex, System.StringComparison.OrdinalIgnoreCase))
                m_hexBox.Text = hex;
        }

        private void HexBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = m_hexBox.Text.Trim();
            int rgb;
            if (text.Length != 7 || text[0] != '#' || !int.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
                return;
            // Color.FromRgb always gives alpha 255 and the box shows only #RRGGBB. The real picker
            // uses the alpha channel by default and keeps it.
            SelectedColor = Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            picker.ShowColor((Color)e.NewValue);
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, (Color)e.NewValue, SelectedColorChangedEvent));
        }

        private static void OnIntensityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            picker.m_intensitySlider.Value = (float)e.NewValue;
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<float>((float)e.OldValue, (float)e.NewValue, IntensityChangedEvent));
        }
    }
}
