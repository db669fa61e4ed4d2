/*
 * Keeps a colour panel, four numeric ARGB inputs, an alpha slider and a hex text box showing one
 * colour, and re-raises each change as ColorChanged. Panel changes are copied into the inputs with
 * m_IsEventSkip set, so the inputs' change handlers don't rebuild a colour and write it back to
 * the panel. Input edits made outside that copy build a colour and push it into the panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace Zenbedex.Calvolor.WPF.UI
{
	[DefaultEvent("ColorChanged"), DefaultProperty("SelectedColor")]
	public partial class ColorPicker : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// True only while ColorPanel_ColorChanged copies the panel colour into the inputs.
		/// </summary>
		private bool m_IsEventSkip;
		public delegate void ColorChangedEventHandler(object sender, ColorChangeEventArgs e);
		public event ColorChangedEventHandler ColorChanged;

		public ColorPicker()
		{
			this.InitializeComponent();

			m_IsEventSkip = false;

			ValueRed.ValueChanged += NumValue_ValueChanged;
			ValueGreen.ValueChanged += NumValue_ValueChanged;
			ValueBlue.ValueChanged += NumValue_ValueChanged;
			ValueAlpha.ValueChanged += NumValue_ValueChanged;

			// The panel raises nothing while it loads, so its starting colour is shown here once.
			ColorPanel_ColorChanged(colorPanel, new ColorChangeEventArgs(colorPanel.SelectedColor));
		}

        [Bindable(true), Category("Appearance"), Browsable(true)]
		public Color SelectedColor
		{
			get { return this.colorPanel.SelectedColor; }
			set { this.colorPanel.SelectedColor = value; }
		}

		[Category("Appearance"), Browsable(true)]
		public Visibility AlphaVisibility
		{
			get { return this.labelA.Visibility; }
			set
			{
				this.labelA.Visibility = value;
				this.ValueAlpha.Visibility = value;
				this.AlphaSlider.Visibility = value;
			}
		}

		[Category("Appearance"), Browsable(false)]
		public byte AlphaColor
		{
			get { return this.colorPanel.AlphaColor; }
			set { this.colorPanel.AlphaColor = value; }
		}

		private void ColorPanel_ColorChanged(object sender, ColorChangeEventArgs e)
		{
			this.m_IsEventSkip = true;

			ValueRed.Value = e.NewColor.R;
			ValueGreen.Value = e.NewColor.G;
			ValueBlue.Value = e.NewColor.B;
			ValueAlpha.Value = e.NewColor.A;

			// Alpha comes first, so A=255, R=16, G=32, B=48 gives "#FF102030".
			this.ColorHex.Text =
				string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}",
					e.NewColor.A,
					e.NewColor.R,
					e.NewColor.G,
					e.NewColor.B);

			this.m_IsEventSkip = false;
			this.DoColorChanged(e.NewColor);
		}

		private void DoColorChanged(Color newColor)
		{
			// Nothing is raised to listeners until IsInitialized is true.
			if (ColorChanged != null && this.IsInitialized)
				ColorChanged(this, new ColorChangeEventArgs(newColor));
		}

		private void NumValue_ValueChanged(object sender, ValueChangeEventArgs e)
		{
			if (!m_IsEventSkip)
			{
				Color newColor = Color.FromArgb(
					(byte)this.ValueAlpha.Value,
					(byte)this.ValueRed.Value,
					(byte)this.ValueGreen.Value,
					(byte)this.ValueBlue.Value);

				this.colorPanel.SelectedColor = newColor;
			}

			// The slider follows the alpha input even while updates are skipped, so alpha changes
			// that come from the panel move it too.
			if (sender == ValueAlpha)
				this.AlphaSlider.Value = ValueAlpha.Value;
		}

		private void AlphaSlider_ValueChanged(object sender, RoutedEventArgs e)
		{
			if (!m_IsEventSkip)
				this.ValueAlpha.Value = Math.Round(this.AlphaSlider.Value);
		}
	}
}
