// Stand-in for the Xceed toolkit's DecimalUpDown: a plain text box holding a decimal number, with
// only the members that MEC_Cinematic_Tools uses.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// Text box whose text and nullable decimal Value follow each other; ValueChanged is raised on
    /// every change of Value, typed or set from code.
    /// </summary>
    public class DecimalTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(decimal?), typeof(DecimalTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(DecimalTextBox));

        // Set while the typed text is being taken into Value, so the text is not rewritten under
        // the caret.
        private bool m_typing;

        public decimal? Value
        {
            get { return (decimal?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DecimalTextBox box = (DecimalTextBox)d;
            if (!box.m_typing)
                box.Text = e.NewValue == null ? "" : ((decimal)e.NewValue).ToString(CultureInfo.CurrentCulture);
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            decimal value;
            if (!decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                return;

            m_typing = true;
            Value = value;
            m_typing = false;
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Numeric box as the program's views name it.
    /// </summary>
    public class DecimalUpDown : Primitives.DecimalTextBox
    {
    }
}
