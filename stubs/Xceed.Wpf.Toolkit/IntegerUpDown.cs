// Stand-in for Xceed's WPF toolkit, which is not served here: only the IntegerUpDown that the
// program's panels use (a nullable Value and the ValueChanged event), as a text box with up and
// down buttons. Written from the program's own calls; it is not the toolkit's code.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Primitives")]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A text box with up and down buttons. The typed text is taken as the value when the box
    /// loses focus or Enter is pressed.
    /// </summary>
    public abstract class UpDownBase : ContentControl
    {
        protected readonly TextBox textBox = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        protected UpDownBase()
        {
            var up = new RepeatButton { Content = "▲", FontSize = 6, Padding = new Thickness(0) };
            var down = new RepeatButton { Content = "▼", FontSize = 6, Padding = new Thickness(0) };
            up.Click += (s, e) => Step(1);
            down.Click += (s, e) => Step(-1);
            textBox.LostFocus += (s, e) => Commit(textBox.Text);
            textBox.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter) { Commit(textBox.Text); }
                else if (e.Key == Key.Up) { Step(1); }
                else if (e.Key == Key.Down) { Step(-1); }
            };

            var buttons = new UniformGrid { Rows = 2, Width = 14 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(textBox);
            Content = panel;
        }

        protected abstract void Step(int direction);
        protected abstract void Commit(string text);
    }
}

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : Primitives.UpDownBase
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(IntegerUpDown));

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Raised whenever Value changes, whether from code, the buttons or typed text.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (IntegerUpDown)d;
            box.textBox.Text = e.NewValue == null ? "" : e.NewValue.ToString();
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        protected override void Step(int direction)
        {
            Value = (Value ?? 0) + direction;
        }

        /// <summary>
        /// Empty text clears the value; text that is not a whole number puts the old value back.
        /// </summary>
        protected override void Commit(string text)
        {
            int parsed;
            if (text.Trim() == "") { Value = null; }
            else if (int.TryParse(text.Trim(), out parsed)) { Value = parsed; }
            else { textBox.Text = Value == null ? "" : Value.ToString(); }
        }
    }
}
