/*
 * Wraps one color picker in a window, forwards its color and alpha visibility, and reports
 * acceptance through DialogResult when OK is clicked.
 */
namespace Zenbedex.Calvolor.WPF.UI
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// A dialog holding one ColorPicker; SelectedColor is read after OK.
    /// </summary>
    public partial class ColorDialog : Window
    {
        public ColorDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Forwarded live, so a value set before showing becomes the initial choice.
        /// </summary>
        public Color SelectedColor
        {
            get { return colorPicker.SelectedColor; }
            set { colorPicker.SelectedColor = value; }
        }

        public Visibility AlphaVisibility
        {
            get { return colorPicker.AlphaVisibility; }
            set { colorPicker.AlphaVisibility = value; }
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Under ShowDialog, this closes the window and makes ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
