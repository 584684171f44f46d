using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 名札クリエーター
{
    /// <summary>
    /// A drop-down of the named colours of System.Windows.Media.Colors, each shown with a swatch.
    /// The selected colour is given by its name ("White", "Green"), which BrushConverter reads.
    /// </summary>
    public class UserColorComboBox : UserControl
    {
        public event RoutedPropertyChangedEventHandler<int> SelectionChanged;

        ComboBox comboBox = new ComboBox();
        string[] colorNames;

        public UserColorComboBox()
        {
            colorNames = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Select(p => p.Name).ToArray();
            foreach (string name in colorNames)
            {
                var item = new StackPanel { Orientation = Orientation.Horizontal };
                item.Children.Add(new Rectangle
                {
                    Width = 24,
                    Height = 12,
                    Margin = new Thickness(0, 0, 4, 0),
                    Stroke = Brushes.Gray,
                    Fill = (Brush)new BrushConverter().ConvertFromString(name)
                });
                item.Children.Add(new TextBlock { Text = name });
                comboBox.Items.Add(item);
            }
            comboBox.SelectionChanged += (s, e) =>
            {
                int oldIndex = e.RemovedItems.Count > 0 ? comboBox.Items.IndexOf(e.RemovedItems[0]) : -1;
                SelectionChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<int>(oldIndex, comboBox.SelectedIndex));
            };
            Content = comboBox;
        }

        //================================================
        /// <summary>
        /// Selects the colour of that name, ignoring case; an unknown name selects nothing.
        /// </summary>
        public void SelectColor(string name)
        {
            comboBox.SelectedIndex = Array.FindIndex(colorNames, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        public string GetSelectColorName()
        {
            if (comboBox.SelectedIndex < 0) { return ""; }
            return colorNames[comboBox.SelectedIndex];
        }
    }
}
