/*
 * Implements a WPF color picker in which a vertical hue strip (HueBorder with HueHandle) and a
 * saturation/value area (HsvCanvas with ColorSelector) edit one shared HsvColor plus a separate
 * alpha byte. Mouse handlers turn pixel positions into H, S and V. ChangeHsv then paints the
 * sample swatch and raises ColorChanged. The Update*Selector methods work the other way, placing
 * the handles from the stored color. Two flags coordinate this: m_IsEventSkip stops handle
 * placement from writing positions back into the color, and m_CanEventIssued mutes ColorChanged
 * during construction, loading and resizing.
 */
using Zenbedex.Calvolor.WPF.Classes;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Zenbedex.Calvolor.WPF.UI
{
    /// <summary>
    /// Carries the picked color as built by ChangeHsv, including the alpha byte.
    /// </summary>
    public class ColorChangeEventArgs : EventArgs
    {
        public Color NewColor;
        
        public ColorChangeEventArgs() { }
        public ColorChangeEventArgs(Color newColor)
        {
            NewColor = newColor;
        }
    }

    [DefaultProperty("SelectedColor"), DefaultEvent("ColorChanged")]
    public partial class ColorPanel : UserControl
    {
        public delegate void ColorChangedEventHandler(object sender, ColorChangeEventArgs e);

        #region Private Fields
        /// <summary>
        /// While false, DoColorChanged raises nothing; code that only refreshes layout turns it off
        /// around its work so that loading or resizing is not reported as a color change.
        /// </summary>
        bool m_CanEventIssued = false;
        /// <summary>
        /// Set only inside UpdateHsvSelector. While it is true, UpdateHue, UpdateSaturation and
        /// UpdateValue still repaint and move things but leave m_Hsv alone, so placing the handles
        /// from a stored color does not rewrite that color from pixel positions.
        /// </summary>
        bool m_IsEventSkip = false;
        /// <summary>
        /// True from a left press on the hue strip until its release; MouseMove tracks only while
        /// it is set.
        /// </summary>
        bool m_IsMouseOnHueSelector;
        bool m_IsMouseOnHsvSelector;
        /// <summary>
        /// Color state is split: hue, saturation and value live in m_Hsv, while alpha lives in
        /// m_alpha because HsvColor has no alpha channel.
        /// </summary>
        HsvColor m_Hsv;
        byte m_alpha;
        #endregion

        #region Properties
        [Bindable(true), Category("Appearance"), Browsable(true)]
        public Color SelectedColor
        {
            get
            {
                // Converted from HSV on each read; alpha is then overlaid because HsvColor.ToRGB
                // always returns 255 for it.
                Color c = m_Hsv.ToRGB();
                c.A = m_alpha;
                return c;
            }
            set
            {
                // The incoming color goes through HsvColor.FromRGB, so any gray, whose saturation
                // is 0, arrives with hue 0, and the hue handle moves to the red end.
                HsvColor c = new HsvColor(value);

                // skip if color not change
                // return here to prevent infinit loop of UI updating
                if (m_Hsv.Equals(c) && value.A == m_alpha) return;

                // The state is stored first, then ChangeHsv paints the sample and raises
                // ColorChanged, then UpdateHsvSelector moves the handles; that last step reaches
                // ChangeHsv again through UpdateHue, so one assignment can raise ColorChanged
                // twice.
                m_Hsv = c;
                m_alpha = value.A;
                ChangeHsv();
                UpdateHsvSelector();
            }
        }

        [Bindable(true), Category("Appearance"), Browsable(false)]
        public byte AlphaColor 
        {
            get { return m_alpha; }
            // There is no equality check here, so every assignment repaints the sample and may
            // raise ColorChanged, even when the value is the same.
            set { m_alpha = value; ChangeHsv(); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Backing delegate for ColorChanged; DoColorChanged invokes it directly.
        /// </summary>
        private ColorChangedEventHandler ColorChangedEvent;
        public event ColorChangedEventHandler ColorChanged
        {
            add { ColorChangedEvent += value; }
            remove { ColorChangedEvent -= value; }
        }
        #endregion

        #region Public Methods
        public ColorPanel()
        {
            // Events stay muted through InitializeComponent until m_Hsv and m_alpha hold the
            // opaque white default.
            m_CanEventIssued = false;

            InitializeComponent();

            m_IsMouseOnHueSelector = false;
            m_IsMouseOnHsvSelector = false;

            m_Hsv = new HsvColor(Colors.White);
            m_alpha = 255;

            m_IsEventSkip = false;
            m_CanEventIssued = true;
        }
        #endregion

        #region Private Methods

        #region User Events Listener
        /// <summary>
        /// Runs once the parts have real sizes. Both areas are clipped to their bounds, so a handle
        /// centered on an edge is cut at the boundary. The handles are placed from the current
        /// color and the sample is repainted, all with ColorChanged muted.
        /// </summary>
        private void userControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            m_CanEventIssued = false;

            // apply geometry to ColorHue-border, ColorHsv-background, 
            // and update selector position
            HueBorder.Clip = new RectangleGeometry(
                new Rect(0.0, 0.0, HueBorder.ActualWidth, HueBorder.ActualHeight));
            HsvCanvas.Clip = new RectangleGeometry(
                new Rect(0.0, 0.0, HsvCanvas.ActualWidth, HsvCanvas.ActualHeight));
            UpdateHsvSelector();

            // update UI
            ChangeHsv();
            m_CanEventIssued = true;
        }

        #region Hue - Events Listener
        /// <summary>
        /// The clip is a fixed rectangle, so it is rebuilt on every resize, and the hue handle is
        /// moved to the same hue at the new height. Because m_IsEventSkip is false here, UpdateHue
        /// also writes the hue it recomputes from that position back into m_Hsv.
        /// </summary>
        private void HueBorder_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // disable event issue
            m_CanEventIssued = false;

            // apply new geometry to background
            HueBorder.Clip = new RectangleGeometry(
                new Rect(0.0, 0.0, HueBorder.ActualWidth, HueBorder.ActualHeight));

            // update selector
            UpdateHueSelector();

            // enable event again
            m_CanEventIssued = true;
        }

        /// <summary>
        /// The track length excludes the top and bottom border. The press is passed as its distance
        /// up from the full height. Example: height 204 with borders of 2 gives max 200; a press at
        /// y 50 gives position 154, ratio 0.77 and hue 82.8. Capturing the mouse keeps moves and
        /// the release arriving after the pointer leaves the strip.
        /// </summary>
        private void HueBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_IsMouseOnHueSelector = true;

            // get mouse position in control scope
            Point mp = e.GetPosition(HueBorder);

            // calc max available position on control scope
            double borderWidth = HueBorder.BorderThickness.Top + HueBorder.BorderThickness.Bottom;
            double max = HueBorder.ActualHeight - borderWidth;

            UpdateHue(max, HueBorder.ActualHeight - mp.Y);

            Canvas.SetTop(HueHandle, (mp.Y - HueHandle.ActualHeight / 2));

            // capture mouse
            HueBorder.CaptureMouse();
        }

        private void HueBorder_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            m_IsMouseOnHueSelector = false;
            // Without releasing capture, the strip would keep receiving all mouse input.
            HueBorder.ReleaseMouseCapture();
        }

        private void HueBorder_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_IsMouseOnHueSelector)
            {
                // get mouse position in control scope
                Point mp = e.GetPosition(HueBorder);

                // make sure the mouse position not exceed available range
                double y = mp.Y;
                double borderWidth = HueBorder.BorderThickness.Top + HueBorder.BorderThickness.Bottom;
                double max = HueBorder.ActualHeight - borderWidth;
                // Clamping to 0..max keeps the ratio in UpdateHue within 0..1, and so the hue
                // within 0..360, while the captured mouse is outside the strip.
                if (y >= max) y = max;
                else if (y < 0) y = 0;

                // update selector in valid range
                UpdateHue(max, max - y);
                Canvas.SetTop(HueHandle, y - (HueHandle.ActualHeight / 2));
            }
        }
        #endregion Hue

        #region Saturation+Value - Events Listener
        /// <summary>
        /// Only the selector is moved; m_Hsv is unchanged because the two selector methods only
        /// read it.
        /// </summary>
        private void HsvCanvas_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            m_CanEventIssued = false;
            // apply new geometry to background
            HsvCanvas.Clip = new RectangleGeometry(
                new Rect(0, 0, HsvCanvas.ActualWidth, HsvCanvas.ActualHeight));

            // update selector
            UpdateSaturationSelector();
            UpdateValueSelector();
            m_CanEventIssued = true;
        }

        /// <summary>
        /// Saturation grows from left to right and value grows from bottom to top. Example on a 200
        /// by 100 canvas: a press at (50, 25) gives S = 1 - 150/200 = 0.25 and V = 75/100 = 0.75.
        /// The hue is left as it is.
        /// </summary>
        private void HsvCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_IsMouseOnHsvSelector = true;

            // get mouse position
            Point mp = e.GetPosition(HsvCanvas);

            // get background size
            double width = HsvCanvas.ActualWidth;
            double height = HsvCanvas.ActualHeight;

            // update selector
            UpdateSaturation(width, width - mp.X);
            UpdateValue(height, height - mp.Y);
            ChangeHsv();
            Canvas.SetLeft(ColorSelector, mp.X - (ColorSelector.ActualWidth / 2));
            Canvas.SetTop(ColorSelector, mp.Y - (ColorSelector.ActualHeight / 2));

            // capture mouse to make it global, instead of limited to the boundary 
            HsvCanvas.CaptureMouse();
        }

        private void HsvCanvas_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            m_IsMouseOnHsvSelector = false;
            HsvCanvas.ReleaseMouseCapture();
        }

        /// <summary>
        /// Clamps the captured pointer to the canvas so S and V stay within 0..1. The selector is
        /// centered on the clamped point, so at most half of it passes an edge and is clipped.
        /// </summary>
        private void HsvCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_IsMouseOnHsvSelector)
            {
                // get mouse position
                Point mp = e.GetPosition(HsvCanvas);
                double x = mp.X;
                double y = mp.Y;

                // get background size
                double width = HsvCanvas.ActualWidth;
                double height = HsvCanvas.ActualHeight;

                // record x axis
                if (x > width) x = width;
                else if (x < 0) x = 0;

                // record y axis
                if (y > height) y = height;
                else if (y < 0) y = 0;

                // update selector
                UpdateSaturation(width, width - x);
                UpdateValue(height, height - y);
                ChangeHsv();
                Canvas.SetLeft(ColorSelector, x - (ColorSelector.ActualWidth / 2));
                Canvas.SetTop(ColorSelector, y - (ColorSelector.ActualHeight / 2));
            }
        }
        #endregion Saturation + Value
        #endregion User Events Listener

        #region UI Update Methods

        #region Hue Control Methods
        /// <summary>
        /// Maps a distance up the track to a hue with hue = 360 - 360 * position / max. The top
        /// (position max) gives 0, and the bottom (position 0) gives 360, which HsvColor.ToRGB
        /// treats as 0, so both ends are red. Positions above max are clamped; max must be positive
        /// for the ratio to be a number.
        /// </summary>
        private void UpdateHue(double max, double position)
        {
            // save new hue to object
            if (position > max) position = max;
            double ratio = position / max;

            // convert to rgb and push update to UI
            HsvColor hsvH = new HsvColor(360.0 - (360.0 * ratio), 1.0, 1.0);
            Color color = hsvH.ToRGB();
            color.A = 255;
            // The canvas background gets the pure hue at full saturation and value, even when
            // m_IsEventSkip keeps m_Hsv unchanged.
            HsvCanvas.Background = new SolidColorBrush(color);

            if (!m_IsEventSkip) m_Hsv.H = hsvH.H;
            ChangeHsv();
        }

        /// <summary>
        /// Inverse of the mouse mapping: y = max * H / 360, and UpdateHue(max, max - y) yields H
        /// again. Example: max 200 and H 90 give y 50, position 150, ratio 0.75 and hue 90.
        /// </summary>
        private void UpdateHueSelector()
        {
            double borderWidth = HueBorder.BorderThickness.Top + HueBorder.BorderThickness.Bottom;
            double max = HueBorder.ActualHeight - borderWidth;

            // compute y axis length on the same track that MouseMove and UpdateHue use
            double ratio = (m_Hsv.H) / 360.0;
            double y = max * ratio;

            UpdateHue(max, max - y);
            Canvas.SetTop(HueHandle, (y - (HueHandle.ActualHeight / 2)));
        }
        #endregion Hue

        #region Saturation+Value Control Methods
        /// <summary>
        /// Position is the distance from the right edge, so S = 1 - (width - x) / width = x /
        /// width, which is 0 at the left edge and 1 at the right.
        /// </summary>
        private void UpdateSaturation(double max, double position)
        {
            // save new saturation to object
            double ratio = position / max;
            if (!m_IsEventSkip) m_Hsv.S = 1.0 - ratio;
        }

        private void UpdateValue(double max, double position)
        {
            // save new value to object
            double ratio = position / max;
            // V is the fraction of the height measured up from the bottom, so the top edge gives 1
            // and the bottom edge gives 0 (black).
            if (!m_IsEventSkip) m_Hsv.V = ratio;
        }

        private void UpdateSaturationSelector()
        {
            // compute x axis length
            double x = HsvCanvas.ActualWidth * m_Hsv.S;
            Canvas.SetLeft(ColorSelector, x - (ColorSelector.ActualWidth / 2));
        }

        private void UpdateValueSelector()
        {
            // compute y axis length
            double y = HsvCanvas.ActualHeight * (1.0 - m_Hsv.V);
            Canvas.SetTop(ColorSelector, y - (ColorSelector.ActualHeight / 2));
        }
        #endregion Saturation + Value

        private void ChangeHsv()
        {
            // push hsv update to UI
            Color color = m_Hsv.ToRGB();
            // Every change reaches the swatch and ColorChanged through this method; alpha is
            // applied here because ToRGB returns an opaque color.
            color.A = m_alpha;
            SelectedColorSample.Fill = new SolidColorBrush(color);

            // issue event
            DoColorChanged(color);
        }

        private void UpdateHsvSelector()
        {
            // The flag brackets the whole placement, so none of the three updates writes back into
            // m_Hsv.
            m_IsEventSkip = true;

            // update HUE selector position
            UpdateHueSelector();

            // update ColorHsv selector position
            UpdateSaturationSelector();
            UpdateValueSelector();

            m_IsEventSkip = false;
        }

        #endregion UI Update Methods

        #region Events Issue
        private void DoColorChanged(Color newColor)
        {
            // ColorChanged fires only when there is a subscriber, events are not muted, and the
            // control has finished initialization.
            if (ColorChangedEvent != null && m_CanEventIssued && this.IsInitialized)
                ColorChangedEvent(this, new ColorChangeEventArgs(newColor));
        }
        #endregion Events Issue

        #endregion Private Methods
    }
}
