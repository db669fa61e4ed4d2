/*
 * Implements a modal dialog where the user builds a two-stop gradient brush from a start color and
 * an end color, in one of four linear directions or as a radial brush. Both colors live in fields.
 * A radio pair chooses which end the shared color picker edits, and the picker's change handler
 * writes the picked color back into that end and rebuilds the brush. Selecting a swatch in a
 * palette list feeds its RGB into the picker and keeps the picker's current alpha. Callers may
 * preload an existing gradient through SelectedBrush before showing the dialog, and after OK sets
 * DialogResult they read the rebuilt brush from the same property.
 */
namespace Zenbedex.Calvolor.WPF.UI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    
    /// <summary>
    /// GradationDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class GradationDialog : Window
    {
        /// <summary>
        /// Shape of the gradient MakeBrush builds: 0 top to bottom, 1 left to right, 2 top-left to
        /// bottom-right, 3 top-right to bottom-left, 4 radial. Any other value makes MakeBrush
        /// produce no brush.
        /// </summary>
        private int m_BrushType;

        /// <summary>
        /// Which end the color picker edits: 0 the start color, 1 the end color. Any other value
        /// makes picker changes update neither end.
        /// </summary>
        private int m_PointSelect;

        /// <summary>
        /// Color of the stop at offset 0; it is kept in step with the StartPointColor swatch each
        /// time it is assigned.
        /// </summary>
        private Color m_StartColor;

        /// <summary>
        /// Color of the stop at offset 1; it is kept in step with the EndPointColor swatch each
        /// time it is assigned.
        /// </summary>
        private Color m_EndColor;

        /// <summary>
        /// Brush last built by MakeBrush and returned by the SelectedBrush getter. It is null until
        /// MakeBrush has run with a type from 0 to 4.
        /// </summary>
        private GradientBrush m_SelectedBrush;

        /// <summary>
        /// Sets a default gradient of black to white, selects the start end for editing, checks the
        /// first linear shape, then fills the two palette lists. Everything after
        /// InitializeComponent uses the named controls that call creates, so it must stay below it.
        /// </summary>
        public GradationDialog()
        {
            this.InitializeComponent();

            // The fields get their values before the swatches are painted, so each Fill shows the
            // same color the brush will use.
            m_BrushType = 0;
            m_PointSelect = 0;
            m_StartColor = Colors.Black;
            StartPointColor.Fill = new SolidColorBrush(m_StartColor);
            m_EndColor = Colors.White;
            EndPointColor.Fill = new SolidColorBrush(m_EndColor);
            // Checking these radio buttons shows the start end and the top-to-bottom shape as
            // selected in the UI, matching the 0 values just stored in the fields.
            StartPointRadio.IsChecked = true;
            Linear0.IsChecked = true;

            // Named colors from the WPF Colors class, added in alphabetical order. The name
            // appears only as each item's tooltip; the item's text is the hex RGB built by
            // CreateColorListItem.
            ColorList.Items.Add(CreateColorListItem("AliceBlue", Colors.AliceBlue));
            ColorList.Items.Add(CreateColorListItem("AntiqueWhite", Colors.AntiqueWhite));
            ColorList.Items.Add(CreateColorListItem("Aqua", Colors.Aqua));
            ColorList.Items.Add(CreateColorListItem("Aquamarine", Colors.Aquamarine));
            ColorList.Items.Add(CreateColorListItem("Azure", Colors.Azure));
            ColorList.Items.Add(CreateColorListItem("Beige", Colors.Beige));
            ColorList.Items.Add(CreateColorListItem("Bisque", Colors.Bisque));
            ColorList.Items.Add(CreateColorListItem("Black", Colors.Black));
            ColorList.Items.Add(CreateColorListItem("BlanchedAlmond", Colors.BlanchedAlmond));
            ColorList.Items.Add(CreateColorListItem("Blue", Colors.Blue));
            ColorList.Items.Add(CreateColorListItem("BlueViolet", Colors.BlueViolet));
            ColorList.Items.Add(CreateColorListItem("Brown", Colors.Brown));
            ColorList.Items.Add(CreateColorListItem("BurlyWood", Colors.BurlyWood));
            ColorList.Items.Add(CreateColorListItem("CadetBlue", Colors.CadetBlue));
            ColorList.Items.Add(CreateColorListItem("Chartreuse", Colors.Chartreuse));
            ColorList.Items.Add(CreateColorListItem("Chocolate", Colors.Chocolate));
            ColorList.Items.Add(CreateColorListItem("Coral", Colors.Coral));
            ColorList.Items.Add(CreateColorListItem("CornflowerBlue", Colors.CornflowerBlue));
            ColorList.Items.Add(CreateColorListItem("Cornsilk", Colors.Cornsilk));
            ColorList.Items.Add(CreateColorListItem("Crimson", Colors.Crimson));
            ColorList.Items.Add(CreateColorListItem("Cyan", Colors.Cyan));
            ColorList.Items.Add(CreateColorListItem("DarkBlue", Colors.DarkBlue));
            ColorList.Items.Add(CreateColorListItem("DarkCyan", Colors.DarkCyan));
            ColorList.Items.Add(CreateColorListItem("DarkGoldenrod", Colors.DarkGoldenrod));
            ColorList.Items.Add(CreateColorListItem("DarkGray", Colors.DarkGray));
            ColorList.Items.Add(CreateColorListItem("DarkGreen", Colors.DarkGreen));
            ColorList.Items.Add(CreateColorListItem("DarkKhaki", Colors.DarkKhaki));
            ColorList.Items.Add(CreateColorListItem("DarkMagenta", Colors.DarkMagenta));
            ColorList.Items.Add(CreateColorListItem("DarkOliveGreen", Colors.DarkOliveGreen));
            ColorList.Items.Add(CreateColorListItem("DarkOrange", Colors.DarkOrange));
            ColorList.Items.Add(CreateColorListItem("DarkOrchid", Colors.DarkOrchid));
            ColorList.Items.Add(CreateColorListItem("DarkRed", Colors.DarkRed));
            ColorList.Items.Add(CreateColorListItem("DarkSalmon", Colors.DarkSalmon));
            ColorList.Items.Add(CreateColorListItem("DarkSeaGreen", Colors.DarkSeaGreen));
            ColorList.Items.Add(CreateColorListItem("DarkSlateBlue", Colors.DarkSlateBlue));
            ColorList.Items.Add(CreateColorListItem("DarkSlateGray", Colors.DarkSlateGray));
            ColorList.Items.Add(CreateColorListItem("DarkTurquoise", Colors.DarkTurquoise));
            ColorList.Items.Add(CreateColorListItem("DarkViolet", Colors.DarkViolet));
            ColorList.Items.Add(CreateColorListItem("DeepPink", Colors.DeepPink));
            ColorList.Items.Add(CreateColorListItem("DeepSkyBlue", Colors.DeepSkyBlue));
            ColorList.Items.Add(CreateColorListItem("DimGray", Colors.DimGray));
            ColorList.Items.Add(CreateColorListItem("DodgerBlue", Colors.DodgerBlue));
            ColorList.Items.Add(CreateColorListItem("Firebrick", Colors.Firebrick));
            ColorList.Items.Add(CreateColorListItem("FloralWhite", Colors.FloralWhite));
            ColorList.Items.Add(CreateColorListItem("ForestGreen", Colors.ForestGreen));
            ColorList.Items.Add(CreateColorListItem("Fuchsia", Colors.Fuchsia));
            ColorList.Items.Add(CreateColorListItem("Gainsboro", Colors.Gainsboro));
            ColorList.Items.Add(CreateColorListItem("GhostWhite", Colors.GhostWhite));
            ColorList.Items.Add(CreateColorListItem("Gold", Colors.Gold));
            ColorList.Items.Add(CreateColorListItem("Goldenrod", Colors.Goldenrod));
            ColorList.Items.Add(CreateColorListItem("Gray", Colors.Gray));
            ColorList.Items.Add(CreateColorListItem("Green", Colors.Green));
            ColorList.Items.Add(CreateColorListItem("GreenYellow", Colors.GreenYellow));
            ColorList.Items.Add(CreateColorListItem("Honeydew", Colors.Honeydew));
            ColorList.Items.Add(CreateColorListItem("HotPink", Colors.HotPink));
            ColorList.Items.Add(CreateColorListItem("IndianRed", Colors.IndianRed));
            ColorList.Items.Add(CreateColorListItem("Indigo", Colors.Indigo));
            ColorList.Items.Add(CreateColorListItem("Ivory", Colors.Ivory));
            ColorList.Items.Add(CreateColorListItem("Khaki", Colors.Khaki));
            ColorList.Items.Add(CreateColorListItem("Lavender", Colors.Lavender));
            ColorList.Items.Add(CreateColorListItem("LavenderBlush", Colors.LavenderBlush));
            ColorList.Items.Add(CreateColorListItem("LawnGreen", Colors.LawnGreen));
            ColorList.Items.Add(CreateColorListItem("LemonChiffon", Colors.LemonChiffon));
            ColorList.Items.Add(CreateColorListItem("LightBlue", Colors.LightBlue));
            ColorList.Items.Add(CreateColorListItem("LightCoral", Colors.LightCoral));
            ColorList.Items.Add(CreateColorListItem("LightCyan", Colors.LightCyan));
            ColorList.Items.Add(CreateColorListItem("LightGoldenrodYellow", Colors.LightGoldenrodYellow));
            ColorList.Items.Add(CreateColorListItem("LightGray", Colors.LightGray));
            ColorList.Items.Add(CreateColorListItem("LightGreen", Colors.LightGreen));
            ColorList.Items.Add(CreateColorListItem("LightPink", Colors.LightPink));
            ColorList.Items.Add(CreateColorListItem("LightSalmon", Colors.LightSalmon));
            ColorList.Items.Add(CreateColorListItem("LightSeaGreen", Colors.LightSeaGreen));
            ColorList.Items.Add(CreateColorListItem("LightSkyBlue", Colors.LightSkyBlue));
            ColorList.Items.Add(CreateColorListItem("LightSlateGray", Colors.LightSlateGray));
            ColorList.Items.Add(CreateColorListItem("LightSteelBlue", Colors.LightSteelBlue));
            ColorList.Items.Add(CreateColorListItem("LightYellow", Colors.LightYellow));
            ColorList.Items.Add(CreateColorListItem("Lime", Colors.Lime));
            ColorList.Items.Add(CreateColorListItem("LimeGreen", Colors.LimeGreen));
            ColorList.Items.Add(CreateColorListItem("Linen", Colors.Linen));
            ColorList.Items.Add(CreateColorListItem("Magenta", Colors.Magenta));
            ColorList.Items.Add(CreateColorListItem("Maroon", Colors.Maroon));
            ColorList.Items.Add(CreateColorListItem("MediumAquamarine", Colors.MediumAquamarine));
            ColorList.Items.Add(CreateColorListItem("MediumBlue", Colors.MediumBlue));
            ColorList.Items.Add(CreateColorListItem("MediumOrchid", Colors.MediumOrchid));
            ColorList.Items.Add(CreateColorListItem("MediumPurple", Colors.MediumPurple));
            ColorList.Items.Add(CreateColorListItem("MediumSeaGreen", Colors.MediumSeaGreen));
            ColorList.Items.Add(CreateColorListItem("MediumSlateBlue", Colors.MediumSlateBlue));
            ColorList.Items.Add(CreateColorListItem("MediumSpringGreen", Colors.MediumSpringGreen));
            ColorList.Items.Add(CreateColorListItem("MediumTurquoise", Colors.MediumTurquoise));
            ColorList.Items.Add(CreateColorListItem("MediumVioletRed", Colors.MediumVioletRed));
            ColorList.Items.Add(CreateColorListItem("MidnightBlue", Colors.MidnightBlue));
            ColorList.Items.Add(CreateColorListItem("MintCream", Colors.MintCream));
            ColorList.Items.Add(CreateColorListItem("MistyRose", Colors.MistyRose));
            ColorList.Items.Add(CreateColorListItem("Moccasin", Colors.Moccasin));
            ColorList.Items.Add(CreateColorListItem("NavajoWhite", Colors.NavajoWhite));
            ColorList.Items.Add(CreateColorListItem("Navy", Colors.Navy));
            ColorList.Items.Add(CreateColorListItem("OldLace", Colors.OldLace));
            ColorList.Items.Add(CreateColorListItem("Olive", Colors.Olive));
            ColorList.Items.Add(CreateColorListItem("OliveDrab", Colors.OliveDrab));
            ColorList.Items.Add(CreateColorListItem("Orange", Colors.Orange));
            ColorList.Items.Add(CreateColorListItem("OrangeRed", Colors.OrangeRed));
            ColorList.Items.Add(CreateColorListItem("Orchid", Colors.Orchid));
            ColorList.Items.Add(CreateColorListItem("PaleGoldenrod", Colors.PaleGoldenrod));
            ColorList.Items.Add(CreateColorListItem("PaleGreen", Colors.PaleGreen));
            ColorList.Items.Add(CreateColorListItem("PaleTurquoise", Colors.PaleTurquoise));
            ColorList.Items.Add(CreateColorListItem("PaleVioletRed", Colors.PaleVioletRed));
            ColorList.Items.Add(CreateColorListItem("PapayaWhip", Colors.PapayaWhip));
            ColorList.Items.Add(CreateColorListItem("PeachPuff", Colors.PeachPuff));
            ColorList.Items.Add(CreateColorListItem("Peru", Colors.Peru));
            ColorList.Items.Add(CreateColorListItem("Pink", Colors.Pink));
            ColorList.Items.Add(CreateColorListItem("Plum", Colors.Plum));
            ColorList.Items.Add(CreateColorListItem("PowderBlue", Colors.PowderBlue));
            ColorList.Items.Add(CreateColorListItem("Purple", Colors.Purple));
            ColorList.Items.Add(CreateColorListItem("Red", Colors.Red));
            ColorList.Items.Add(CreateColorListItem("RosyBrown", Colors.RosyBrown));
            ColorList.Items.Add(CreateColorListItem("RoyalBlue", Colors.RoyalBlue));
            ColorList.Items.Add(CreateColorListItem("SaddleBrown", Colors.SaddleBrown));
            ColorList.Items.Add(CreateColorListItem("Salmon", Colors.Salmon));
            ColorList.Items.Add(CreateColorListItem("SandyBrown", Colors.SandyBrown));
            ColorList.Items.Add(CreateColorListItem("SeaGreen", Colors.SeaGreen));
            ColorList.Items.Add(CreateColorListItem("SeaShell", Colors.SeaShell));
            ColorList.Items.Add(CreateColorListItem("Sienna", Colors.Sienna));
            ColorList.Items.Add(CreateColorListItem("Silver", Colors.Silver));
            ColorList.Items.Add(CreateColorListItem("SkyBlue", Colors.SkyBlue));
            ColorList.Items.Add(CreateColorListItem("SlateBlue", Colors.SlateBlue));
            ColorList.Items.Add(CreateColorListItem("SlateGray", Colors.SlateGray));
            ColorList.Items.Add(CreateColorListItem("Snow", Colors.Snow));
            ColorList.Items.Add(CreateColorListItem("SpringGreen", Colors.SpringGreen));
            ColorList.Items.Add(CreateColorListItem("SteelBlue", Colors.SteelBlue));
            ColorList.Items.Add(CreateColorListItem("Tan", Colors.Tan));
            ColorList.Items.Add(CreateColorListItem("Teal", Colors.Teal));
            ColorList.Items.Add(CreateColorListItem("Thistle", Colors.Thistle));
            ColorList.Items.Add(CreateColorListItem("Tomato", Colors.Tomato));
            ColorList.Items.Add(CreateColorListItem("Transparent", Colors.Transparent));
            ColorList.Items.Add(CreateColorListItem("Turquoise", Colors.Turquoise));
            ColorList.Items.Add(CreateColorListItem("Violet", Colors.Violet));
            ColorList.Items.Add(CreateColorListItem("Wheat", Colors.Wheat));
            ColorList.Items.Add(CreateColorListItem("White", Colors.White));
            ColorList.Items.Add(CreateColorListItem("WhiteSmoke", Colors.WhiteSmoke));
            ColorList.Items.Add(CreateColorListItem("Yellow", Colors.Yellow));
            ColorList.Items.Add(CreateColorListItem("YellowGreen", Colors.YellowGreen));


            // System colors are read once here, so each item keeps the color that was in effect
            // when the dialog was built, even if the system theme changes while the dialog is
            // open.
            SysColorList.Items.Add(CreateColorListItem("ActiveBorderColor", System.Windows.SystemColors.ActiveBorderColor));
            SysColorList.Items.Add(CreateColorListItem("ActiveCaptionColor", System.Windows.SystemColors.ActiveCaptionColor));
            SysColorList.Items.Add(CreateColorListItem("ActiveCaptionTextColor", System.Windows.SystemColors.ActiveCaptionTextColor));
            SysColorList.Items.Add(CreateColorListItem("AppWorkspaceColor", System.Windows.SystemColors.AppWorkspaceColor));
            SysColorList.Items.Add(CreateColorListItem("ControlColor", System.Windows.SystemColors.ControlColor));
            SysColorList.Items.Add(CreateColorListItem("ControlDarkColor", System.Windows.SystemColors.ControlDarkColor));
            SysColorList.Items.Add(CreateColorListItem("ControlDarkDarkColor", System.Windows.SystemColors.ControlDarkDarkColor));
            SysColorList.Items.Add(CreateColorListItem("ControlLightColor", System.Windows.SystemColors.ControlLightColor));
            SysColorList.Items.Add(CreateColorListItem("ControlLightLightColor", System.Windows.SystemColors.ControlLightLightColor));
            SysColorList.Items.Add(CreateColorListItem("ControlTextColor", System.Windows.SystemColors.ControlTextColor));
            SysColorList.Items.Add(CreateColorListItem("DesktopColor", System.Windows.SystemColors.DesktopColor));
            SysColorList.Items.Add(CreateColorListItem("GradientActiveCaptionColor", System.Windows.SystemColors.GradientActiveCaptionColor));
            SysColorList.Items.Add(CreateColorListItem("GradientInactiveCaptionColor", System.Windows.SystemColors.GradientInactiveCaptionColor));
            SysColorList.Items.Add(CreateColorListItem("GrayTextColor", System.Windows.SystemColors.GrayTextColor));
            SysColorList.Items.Add(CreateColorListItem("HighlightColor", System.Windows.SystemColors.HighlightColor));
            SysColorList.Items.Add(CreateColorListItem("HighlightTextColor", System.Windows.SystemColors.HighlightTextColor));
            SysColorList.Items.Add(CreateColorListItem("HotTrackColor", System.Windows.SystemColors.HotTrackColor));
            SysColorList.Items.Add(CreateColorListItem("InactiveBorderColor", System.Windows.SystemColors.InactiveBorderColor));
            SysColorList.Items.Add(CreateColorListItem("InactiveCaptionColor", System.Windows.SystemColors.InactiveCaptionColor));
            SysColorList.Items.Add(CreateColorListItem("InactiveCaptionTextColor", System.Windows.SystemColors.InactiveCaptionTextColor));
            SysColorList.Items.Add(CreateColorListItem("InfoColor", System.Windows.SystemColors.InfoColor));
            SysColorList.Items.Add(CreateColorListItem("InfoTextColor", System.Windows.SystemColors.InfoTextColor));
            SysColorList.Items.Add(CreateColorListItem("MenuBarColor", System.Windows.SystemColors.MenuBarColor));
            SysColorList.Items.Add(CreateColorListItem("MenuColor", System.Windows.SystemColors.MenuColor));
            SysColorList.Items.Add(CreateColorListItem("MenuHighlightColor", System.Windows.SystemColors.MenuHighlightColor));
            SysColorList.Items.Add(CreateColorListItem("MenuTextColor", System.Windows.SystemColors.MenuTextColor));
            SysColorList.Items.Add(CreateColorListItem("ScrollBarColor", System.Windows.SystemColors.ScrollBarColor));
            SysColorList.Items.Add(CreateColorListItem("WindowColor", System.Windows.SystemColors.WindowColor));
            SysColorList.Items.Add(CreateColorListItem("WindowFrameColor", System.Windows.SystemColors.WindowFrameColor));
            SysColorList.Items.Add(CreateColorListItem("WindowTextColor", System.Windows.SystemColors.WindowTextColor));
        }

        /// <summary>
        /// Builds one palette item: a fixed-width Border painted in the color, with a centered hex
        /// label and the name as its tooltip. ColorList_SelectionChanged later reads the color back
        /// from this Border's Background, so the background must stay a SolidColorBrush of exactly
        /// this color.
        /// </summary>
        private Border CreateColorListItem(String name, Color col)
        {
            Border border = new Border();
            TextBlock text = new TextBlock();
            border.Child = text;
            border.Padding = new Thickness(8, 2, 8, 2);
            border.Width = 100;
            text.HorizontalAlignment = HorizontalAlignment.Center;

            // Brightness is the plain sum of the three channels, from 0 to 765; the label turns
            // black above 384 and white at or below it. For example, Yellow (255, 255, 0) sums to
            // 510 and gets black text, and Navy (0, 0, 128) sums to 128 and gets white. Gray (128,
            // 128, 128) sums to exactly 384, so it also gets white because the test is strictly
            // greater.
            int brightness = col.R + col.G + col.B;
            Color textColor = Colors.Black;
            if (brightness > 128 * 3)
            {
                textColor = Colors.Black;
            }
            else
            {
                textColor = Colors.White;
            }
            // The label shows only red, green and blue, as two uppercase hex digits each, and
            // leaves out alpha. Transparent therefore reads #FFFFFF while its background shows
            // nothing.
            text.Text = string.Format("#{0:X2}{1:X2}{2:X2}", col.R, col.G, col.B);
            text.Foreground = new SolidColorBrush(textColor);
            border.Background = new SolidColorBrush(col);
            border.ToolTip = name;
            return border;
        }

        /// <summary>
        /// Setting DialogResult to true closes a window opened with ShowDialog and makes that call
        /// return true; the caller then reads SelectedBrush.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Works from the sender rather than a named list, so it serves any ListBox whose items are
        /// Borders from CreateColorListItem. A cleared selection, or an item of any other type, is
        /// ignored.
        /// </summary>
        private void ColorList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox list = sender as ListBox;
            if (list == null) return;
            Border item = list.SelectedItem as Border;
            if (item == null) return;
            SolidColorBrush brush = item.Background as SolidColorBrush;
            if (brush != null)
            {
                // Only the RGB is handed on. This method does not write m_StartColor or m_EndColor
                // itself; those fields are updated from the picker only in
                // colorPicker_ColorChanged.
                SetPickerRGB(brush.Color);

            }
        }

        /// <summary>
        /// Handles the shape radio buttons: each button's Tag must convert to its shape number,
        /// which becomes m_BrushType before the brush is rebuilt. A missing Tag converts to 0, a
        /// Tag that Convert.ToInt32 cannot read throws, and a number outside 0 to 4 leaves
        /// MakeBrush with no brush to show.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton button = sender as RadioButton;
            if (button != null)
            {
                m_BrushType = Convert.ToInt32(button.Tag);
                MakeBrush();
            }
        }

        /// <summary>
        /// Handles the start and end radio buttons. Tag 0 or 1 picks the end to edit and loads that
        /// end's stored color into the picker, so the user starts from that color. The color fields
        /// are not changed here, and any other Tag value leaves the picker as it is.
        /// </summary>
        private void PointRadio_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton button = sender as RadioButton;
            if (button != null)
            {
                m_PointSelect = Convert.ToInt32(button.Tag);
                switch (m_PointSelect)
                {
                    case 0: colorPicker.SelectedColor = m_StartColor; break;
                    case 1: colorPicker.SelectedColor = m_EndColor; break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the picker's color into whichever end m_PointSelect names and repaints that
        /// swatch, then rebuilds the brush so the sample shows the change. With m_PointSelect
        /// outside 0 and 1 neither color changes, but the brush is still rebuilt.
        /// </summary>
        private void colorPicker_ColorChanged(object sender, ColorChangeEventArgs e)
        {
            switch (m_PointSelect)
            {
                case 0:
                    m_StartColor = colorPicker.SelectedColor;
                    StartPointColor.Fill = new SolidColorBrush(m_StartColor);
                    break;
                case 1:
                    m_EndColor = colorPicker.SelectedColor;
                    EndPointColor.Fill = new SolidColorBrush(m_EndColor);
                    break;
            }
            MakeBrush();
        }

        /// <summary>
        /// Replaces the picker's color with the given RGB but keeps the picker's current alpha, so
        /// choosing a palette color does not reset transparency. For example, with AlphaColor at
        /// 128, picking Red gives ARGB (128, 255, 0, 0).
        /// </summary>
        private void SetPickerRGB(Color rgb)
        {
            Color col = Color.FromArgb(colorPicker.AlphaColor, rgb.R, rgb.G, rgb.B);
            colorPicker.SelectedColor = col;
        }

        /// <summary>
        /// Builds a fresh brush on every call instead of editing the previous one, so a brush
        /// already handed out through SelectedBrush is not altered by later edits in the dialog.
        /// Both brush objects are created up front and the switch keeps one. The linear points use
        /// the default relative coordinates, where (0, 0) is the top-left and (1, 1) the
        /// bottom-right of the painted area.
        /// </summary>
        private void MakeBrush()
        {
            // Cleared first so that an unknown m_BrushType leaves SelectedBrush null rather than
            // returning the previous shape.
            m_SelectedBrush = null;
            LinearGradientBrush LinearBrush = new LinearGradientBrush();
            RadialGradientBrush RadialBrush = new RadialGradientBrush();
            switch (m_BrushType)
            {
                case 0:  // 上-下
                    m_SelectedBrush = LinearBrush;
                    LinearBrush.StartPoint = new Point(0, 0);
                    LinearBrush.EndPoint = new Point(0, 1);
                    break;
                case 1:  // 左-右
                    m_SelectedBrush = LinearBrush;
                    LinearBrush.StartPoint = new Point(0, 0);
                    LinearBrush.EndPoint = new Point(1, 0);
                    break;
                case 2:  // 左上-右下
                    m_SelectedBrush = LinearBrush;
                    LinearBrush.StartPoint = new Point(0, 0);
                    LinearBrush.EndPoint = new Point(1, 1);
                    break;
                case 3:  // 右上-左下
                    m_SelectedBrush = LinearBrush;
                    LinearBrush.StartPoint = new Point(1, 0);
                    LinearBrush.EndPoint = new Point(0, 1);
                    break;
                case 4:  // 円形
                    // The radial brush keeps its default center, origin and radius; only its stops
                    // are set below.
                    m_SelectedBrush = RadialBrush;
                    break;
                default:
                    break;
            }
            // The start color goes at offset 0 and the end color at offset 1; SetFromGradientStops
            // depends on exactly these offsets when it reads a brush back. When no brush was
            // built, the sample keeps its previous background.
            if (m_SelectedBrush != null)
            {
                m_SelectedBrush.GradientStops.Add(new GradientStop(m_StartColor, 0));
                m_SelectedBrush.GradientStops.Add(new GradientStop(m_EndColor, 1));
                GradationSample.Background = m_SelectedBrush;
            }
        }

        /// <summary>
        /// Loads the two end colors from an existing brush's stops. Only a collection of exactly
        /// two stops is used; anything else returns with all state unchanged and no brush rebuilt.
        /// Offsets are compared exactly with 0 and 1, so a stop at 0.5 is skipped and its end keeps
        /// the old color. If both stops sit at 0, the later one wins.
        /// </summary>
        private void SetFromGradientStops(GradientStopCollection gsc)
        {
            if (gsc.Count != 2) return;
            foreach (GradientStop stop in gsc)
            {
                if (stop.Offset == 0)
                {
                    m_StartColor = stop.Color;
                    StartPointColor.Fill = new SolidColorBrush(m_StartColor);
                    // The picker is refreshed only when it is currently editing this end, so it
                    // never shows the other end's color.
                    if (StartPointRadio.IsChecked == true)
                    {
                        colorPicker.SelectedColor = m_StartColor;
                    }
                }
                else
                if (stop.Offset == 1)
                {
                    m_EndColor = stop.Color;
                    EndPointColor.Fill = new SolidColorBrush(m_EndColor);
                    if (EndPointRadio.IsChecked == true)
                    {
                        colorPicker.SelectedColor = m_EndColor;
                    }
                }
            }
            // Rebuilt with the shape already in m_BrushType, not the incoming brush's geometry;
            // the setter picks the shape afterwards by checking a radio button.
            MakeBrush();
        }

        /// <summary>
        /// The gradient the dialog produces, and also the way a caller preloads a gradient before
        /// showing the dialog.
        /// </summary>
        public Brush SelectedBrush
        {
            get
            {
                // May be null when no shape from 0 to 4 has been applied yet.
                return m_SelectedBrush;
            }
            set
            {
                // A linear brush is matched against three point pairs in turn, with points
                // compared exactly; any other pair, including top to bottom, falls back to
                // Linear0. For example, StartPoint (0, 0) with EndPoint (1, 0) checks Linear1,
                // while (0, 0) to (0.5, 1) checks Linear0.
                LinearGradientBrush LinearBrush = value as LinearGradientBrush;
                if (LinearBrush != null)
                {
                    SetFromGradientStops(LinearBrush.GradientStops);
                    if (LinearBrush.StartPoint.Equals(new Point(1, 0)) &&
                        LinearBrush.EndPoint.Equals(new Point(0, 1)))
                    {
                        Linear3.IsChecked = true;
                    }
                    else
                    if (LinearBrush.StartPoint.Equals(new Point(0, 0)) &&
                        LinearBrush.EndPoint.Equals(new Point(1, 1)))
                    {
                        Linear2.IsChecked = true;
                    }
                    else
                    if (LinearBrush.StartPoint.Equals(new Point(0, 0)) &&
                        LinearBrush.EndPoint.Equals(new Point(1, 0)))
                    {
                        Linear1.IsChecked = true;
                    }
                    else
                    {
                        Linear0.IsChecked = true;
                    }
                }
                else
                {
                    // For a radial brush only the colors are taken; its center and radius are not
                    // read. A value that is neither gradient type, including null, changes
                    // nothing.
                    RadialGradientBrush RadialBrush = value as RadialGradientBrush;
                    if (RadialBrush != null)
                    {
                        SetFromGradientStops(RadialBrush.GradientStops);
                        Radial0.IsChecked = true;
                    }
                }
            }
        }
    }
}
