using System;
using System.Linq;
using System.Windows.Media;

namespace Zenbedex.Calvolor.WPF.Classes
{
    internal class HsvColor
    {
        public double H;
        public double S;
        public double V;

        public HsvColor()
        {
        }

        /// <summary>
        /// Init new HSV Color.
        /// </summary>
        /// <param name="h">Hue angle in degrees, from 0 to 360.</param>
        /// <param name="s">
        /// Saturation, from 0 (gray) to 1 (full color).
        /// </param>
        /// <param name="v">
        /// Value as minimum [Black] and maximum [brightest color], from 0 to 1.
        /// </param>
        public HsvColor(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        public HsvColor(Color rgb)
        {
            // The alpha of rgb is dropped.
            HsvColor hsv = FromRGB(rgb.R, rgb.G, rgb.B);
            H = hsv.H;
            S = hsv.S;
            V = hsv.V;
        }

        /// <summary>
        /// Convert to RGB equivalent.
        /// </summary>
        public Color ToRGB()
        {
            return ToRGB(H, S, V);
        }

        public override bool Equals(object obj)
        {
            HsvColor color = obj as HsvColor;

            // compare when object is HsvColor
            if (color != null)
            {
                // Exact double comparison of all three components.
                if (H == color.H && S == color.S && V == color.V)
                    return true;
                return false;
            }

            // return result from Object.Equals()
            return base.Equals(obj);
        }

        /// <summary>
        /// Convert RGB color to HSV
        /// </summary>
        /// <param name="rgb">Color to convert.</param>
        public static HsvColor FromRGB(Color rgb)
        {
            return FromRGB(rgb.R, rgb.G, rgb.B);
        }

        /// <summary>
        /// Expects components 0..255. Example (255, 128, 0): max 255, delta 255, S 1, H = 128 / 255
        /// * 60 = 30.1, V 1.
        /// </summary>
        public static HsvColor FromRGB(int r, int g, int b)
        {
            double h = 0;
            double s = 0;

            // save min value
            double min = Math.Min(Math.Min(r, g), b);

            // save max value
            double max = Math.Max(Math.Max(r, g), b);

            // difference between max and min value
            double delta = max - min;

            // if is black, simply return
            if (max == 0)
            {
                // Black has no max to divide by. S 0 also forces hue 0 below, so grays and black
                // always come back with hue 0.
                s = 0;
            }
            else
            {
                s = (delta / max);
            }

            // on zero, saturation makes no difference
            if (s == 0)
            {
                h = 0;
            }
            else
            {
                if (r == max) h = (g - b) / delta;          // between magenta and yellow color
                else if (g == max) h = 2 + (b - r) / delta; // between yellow and cyan color
                else if (b == max) h = 4 + (r - g) / delta; // between cyan and magenta color

                h *= 60;    // convert to degree
                // Red-dominant colors with blue above green give a negative angle: (255, 0, 128)
                // yields -30.1, which is stored as 329.9.
                if (h < 0) h += 360; // validate is not a negative degree
            }

            return new HsvColor(h, s, max / 255.0);
        }

        /// <summary>
        /// Convert HSV color to its RGB equivalent.
        /// </summary>
        public static Color ToRGB(HsvColor hsv)
        {
            return ToRGB(hsv.H, hsv.S, hsv.V);
        }

        /// <summary>
        /// Hue 360 is treated as 0; otherwise h / 60 splits into sector i and fraction f. Example h
        /// 90, S 1, V 1: i 1, f 0.5, result (128, 255, 0).
        /// </summary>
        public static Color ToRGB(double h, double s, double v)
        {
            double r = 0;
            double g = 0;
            double b = 0;

            if (s == 0.0)
            {
                r = v;
                g = v;
                b = v;
            }
            else
            {
                if (h == 360) h = 0;
                else h /= 60;

                int i = (int)Math.Truncate(h);
                double f = h - i;
                double p = v * (1 - s);
                double q = v * (1 - (s * f));
                double t = v * (1 - (s * (1 - f)));

                switch (i)
                {
                    case 0: r = v; g = t; b = p; break;
                    case 1: r = q; g = v; b = p; break;
                    case 2: r = p; g = v; b = t; break;
                    case 3: r = p; g = q; b = v; break;
                    case 4: r = t; g = p; b = v; break;
                    // Sector 5 (300..360) and any index outside 0..4 land here.
                    default: r = v; g = p; b = q; break;
                }
            }

            r = Math.Round(r * 255);
            g = Math.Round(g * 255);
            b = Math.Round(b * 255);
            // Always opaque; callers apply their own alpha.
            return Color.FromArgb(255, (byte)r, (byte)g, (byte)b);
        }
    }
}
