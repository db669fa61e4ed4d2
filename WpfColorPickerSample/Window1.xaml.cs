/*
 * Lets the user change the ColorSample fill. The two buttons open modal dialogs that start from
 * the current fill and apply the result only on a true return. The embedded panel and picker
 * repaint the shape on every ColorChanged event, and UseAlpha switches alpha input on and off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zenbedex.Calvolor.WPF.UI;

namespace WpfColorPickerSample
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();

            // The alpha option starts enabled.
            UseAlpha.IsChecked = true;
        }

        private void Solid_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new ColorDialog();
            dlg.Owner = this;
            // Only a solid fill seeds the dialog, so a gradient fill leaves the dialog's own
            // starting colour.
            if (ColorSample.Fill is SolidColorBrush)
            {
                var scb = ColorSample.Fill as SolidColorBrush;
                dlg.SelectedColor = scb.Color;
            }
            // IsChecked is bool?, so only an explicit false hides alpha, and an indeterminate null
            // keeps it shown.
            if (UseAlpha.IsChecked == false)
            {
                dlg.AlphaVisibility = Visibility.Collapsed;
            }
            // Cancelling or closing returns false or null, which leaves the fill unchanged.
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            ColorSample.Fill = new SolidColorBrush(dlg.SelectedColor);
        }

        private void Gradation_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new GradationDialog();
            dlg.Owner = this;
            dlg.SelectedBrush = ColorSample.Fill;

            if (dlg.ShowDialog() != true)
            {
                return;
            }
            ColorSample.Fill = dlg.SelectedBrush;
        }

        private void colorPanel_ColorChanged(object sender, ColorChangeEventArgs e)
        {
            ColorSample.Fill = new SolidColorBrush(colorPanel.SelectedColor);
        }

        private void colorPicker_ColorChanged(object sender, ColorChangeEventArgs e)
        {
            ColorSample.Fill = new SolidColorBrush(colorPicker.SelectedColor);
        }

        private void UseAlpha_Checked(object sender, RoutedEventArgs e)
        {
            colorPicker.AlphaVisibility = Visibility.Visible;
        }

        private void UseAlpha_Unchecked(object sender, RoutedEventArgs e)
        {
            colorPicker.AlphaVisibility = Visibility.Collapsed;
        }
    }
}
