/*
 * Provides a templated WPF colour picker that keeps one colour in sync across a saturation/value
 * canvas with a draggable marker, a hue spectrum slider, A/R/G/B sliders and a hexadecimal text
 * box. Every input path ends in the DeterminedColor dependency property. Color_Changed then copies
 * that colour into the channel and hex properties, and DeterminedColor_Changed positions the
 * marker and hue slider to match. Template parts are looked up in OnApplyTemplate, and a missing
 * part only disables its own interaction.
 */
using VELDATIX.Controls.Common;
using VELDATIX.Controls.Properties;
using VELDATIX.Shared.DomainModel;
using VELDATIX.Shared.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using Microsoft.Windows.Design;
using System.Windows.Input;

namespace VELDATIX.Controls {
	/// <summary>
	/// The default style key is overridden in the static constructor, so the look and every PART_
	/// element come from the theme style for this type.
	/// </summary>
	[LicenseProvider(typeof(VELDATIXLicenseProvider)), ToolboxBrowsable(false)]
	public class ColorDetails : Control {
		public static RoutedCommand SwapColorCommand = null;
		public static readonly DependencyProperty DeterminedColorProperty;
		public static readonly DependencyProperty A_ColorProperty;
		public static readonly DependencyProperty R_ColorProperty;
		public static readonly DependencyProperty G_ColorProperty;
		public static readonly DependencyProperty B_ColorProperty;
		public static readonly DependencyProperty HexadecimalColorProperty;

		private SpectrumSlider spectrumSlider = null;
		private FrameworkElement paintCanvas = null;
		private FrameworkElement colorSlider = null;
		private Slider slider_r = null;
		private Slider slider_g = null;
		private Slider slider_b = null;
		private Slider slider_a = null;
		private TextBox textBox_hex = null;

		private bool mouseDown = false;
		/// <summary>
		/// Last marker position in canvas pixels, reused when only the hue slider moves so
		/// saturation and value stay put.
		/// </summary>
		private Point colorSliderPosition;
        
		public ColorDetails() {
			// LicenseManager.Validate throws a LicenseException when no valid license is granted,
			// so construction fails outright.
			LicenseManager.Validate(this.GetType());
		}
        
		static ColorDetails() {
			// Alpha defaults to 255 (opaque), while the colour starts transparent until
			// OnApplyTemplate sets black.
			DeterminedColorProperty=DependencyProperty.Register("DeterminedColor", typeof(Color), typeof(ColorDetails), new PropertyMetadata(Colors.Transparent));
			A_ColorProperty=DependencyProperty.Register("A_Color", typeof(byte), typeof(ColorDetails), new PropertyMetadata((byte)255));
			R_ColorProperty=DependencyProperty.Register("R_Color", typeof(byte), typeof(ColorDetails));
			G_ColorProperty=DependencyProperty.Register("G_Color", typeof(byte), typeof(ColorDetails));
			B_ColorProperty=DependencyProperty.Register("B_Color", typeof(byte), typeof(ColorDetails));
			HexadecimalColorProperty=DependencyProperty.Register("HexadecimalColor", typeof(string), typeof(ColorDetails));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorDetails), new FrameworkPropertyMetadata(typeof(ColorDetails)));
			SwapColorCommand=new RoutedCommand("SwapColor", typeof(ColorDetails));
			// The class-level binding routes SwapColorCommand to whichever ColorDetails instance
			// the command reaches.
			CommandManager.RegisterClassCommandBinding(typeof(ColorDetails), new CommandBinding(
				SwapColorCommand,
				new ExecutedRoutedEventHandler(delegate(object sender, ExecutedRoutedEventArgs e)
				{
					(sender as ColorDetails).SwapColor();
				}
			)));
		}
        
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// FindName returns null for a missing part, which the casts let through, but a part of
			// the wrong type throws InvalidCastException.
			this.slider_r=(Slider)this.Template.FindName("PART_Slider_R", this);
			this.slider_g=(Slider)this.Template.FindName("PART_Slider_G", this);
			this.slider_b=(Slider)this.Template.FindName("PART_Slider_B", this);
			this.slider_a=(Slider)this.Template.FindName("PART_Slider_A", this);
			this.spectrumSlider=(SpectrumSlider)this.Template.FindName("PART_SpectrumSlider", this);
			this.paintCanvas=(FrameworkElement)this.Template.FindName("PART_PaintCanvas", this);
			this.colorSlider=(FrameworkElement)this.Template.FindName("PART_ColorSlider", this);
			this.textBox_hex=(TextBox)this.Template.FindName("PART_TextBox_Hexadecimal", this);
			if(this.paintCanvas!=null) {
				// The marker position sets the colour directly and bypasses the DeterminedColor
				// setter, so Color_Changed is called afterwards to refresh the hex and channel
				// values.
				this.paintCanvas.MouseDown+=new MouseButtonEventHandler(delegate(object sender, MouseButtonEventArgs e) {
					this.mouseDown=true;
					this.SetColorSliderPosition(e.GetPosition(this.paintCanvas));
					this.Color_Changed(this.DeterminedColor);
				});
				this.paintCanvas.MouseMove+=new MouseEventHandler(delegate(object sender, MouseEventArgs e) {
					if(this.mouseDown==true) {
						this.SetColorSliderPosition(e.GetPosition(this.paintCanvas));
						this.Color_Changed(this.DeterminedColor);
					}
				});
				this.paintCanvas.MouseUp+=new MouseButtonEventHandler(delegate(object sender, MouseButtonEventArgs e) {
					this.mouseDown=false;
				});
				// On resize the marker is recomputed from the current colour, because its pixel
				// position scales with the canvas size.
				this.paintCanvas.SizeChanged+=new SizeChangedEventHandler(delegate(object sender, SizeChangedEventArgs e) {
					this.DeterminedColor_Changed(this.DeterminedColor);
				});
			}
			if(this.spectrumSlider != null) {
				// Set before the handler is attached, so this initial value does not trigger a
				// colour rebuild.
				this.spectrumSlider.Value=1.0d;
				this.spectrumSlider.ValueChanged+=new RoutedPropertyChangedEventHandler<double>(delegate(object sender, RoutedPropertyChangedEventArgs<double> e) {
					this.SetColorSliderPosition(this.colorSliderPosition);
					this.Color_Changed(this.DeterminedColor);
				});
			}
			if(this.slider_a!=null)
				this.slider_a.ValueChanged+=new RoutedPropertyChangedEventHandler<double>(this.other_ValueChanged);
			if(this.slider_b!=null)
				this.slider_b.ValueChanged+=new RoutedPropertyChangedEventHandler<double>(this.other_ValueChanged);
            if(this.slider_g!=null)
				this.slider_g.ValueChanged+=new RoutedPropertyChangedEventHandler<double>(this.other_ValueChanged);
			if(this.slider_r!=null)
				this.slider_r.ValueChanged+=new RoutedPropertyChangedEventHandler<double>(this.other_ValueChanged);
			if(this.textBox_hex!=null)
				this.textBox_hex.KeyDown+=new KeyEventHandler(delegate(object sender, KeyEventArgs e) {
					// An unparsable string makes ColorConverter throw, and the message is shown
					// instead of being propagated.
					if(e.Key==Key.Return) {
						try {
							this.HexadecimalColor=this.textBox_hex.Text;
						} catch(Exception ex) {
							MessageBox.Show(ex.Message);
						}
					}
				});
			// Assigning through the setter initialises the channel values, hex text, hue slider
			// and marker together.
			this.DeterminedColor=Colors.Black;
		}
        
		private void other_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            Slider slider = sender as Slider;
			// Only a focused slider, meaning one the user is moving, rebuilds the colour. Updates
			// to a slider while focus is elsewhere are ignored and cannot feed back into
			// DeterminedColor.
			if(slider.IsFocused==true)
				this.DeterminedColor=Color.FromArgb(this.A_Color, this.R_Color, this.G_Color, this.B_Color);
		}
        
		private void SwapColor() {
			
		}

		/// <summary>
		/// Maps a canvas point to saturation (x) and value (inverted y). The hue comes from the
		/// slider as 360 minus its value, and alpha is kept from A_Color.
		/// </summary>
		private void SetColorSliderPosition(Point point) {
			this.colorSliderPosition=point;
			if(this.colorSlider!=null) {
				TranslateTransform translate = new TranslateTransform(point.X, point.Y);
				this.colorSlider.RenderTransform=translate;

				HsvColor hsv = new HsvColor(360-this.spectrumSlider.Value, 1, 1);
				// For example, a 200x100 canvas with the point at (50, 25) gives saturation 0.25
				// and value 0.75.
				point.X=point.X/this.paintCanvas.ActualWidth;
				point.Y=point.Y/this.paintCanvas.ActualHeight;

				hsv.Saturation=point.X;
				hsv.Value=1-point.Y;
				Color color = ColorUtility.ConvertHsvToRgb(hsv.Hue, hsv.Saturation, hsv.Value);
				color.A=this.A_Color;
				// SetValue is used rather than the property setter, which would call
				// DeterminedColor_Changed and re-enter this method.
				this.SetValue(ColorDetails.DeterminedColorProperty, color);
			}
		}
        
		/// <summary>
		/// Performs the inverse of SetColorSliderPosition: converts the colour to HSV and scales
		/// saturation and inverted value by the canvas size.
		/// </summary>
		private void DeterminedColor_Changed(Color color) {
			HsvColor hsv = ColorUtility.ConvertRgbToHsv(color.R, color.G, color.B);
			Point point = new Point(hsv.Saturation, 1-hsv.Value);
			if(this.paintCanvas!=null) {
				// For example, saturation 0.5 and value 0.8 on a 200x100 canvas place the marker
				// at (100, 20).
				point.X=point.X*this.paintCanvas.ActualWidth;
				point.Y=point.Y*this.paintCanvas.ActualHeight;
			}
			// Stored before the hue slider moves, so its ValueChanged handler rebuilds the colour
			// at the new marker position.
			this.colorSliderPosition=point;
			if(this.spectrumSlider != null)
				this.spectrumSlider.Value=360-hsv.Hue;
			// Rebuilds the colour from HSV with the current A_Color, which Color_Changed has
			// already updated in the setter.
			this.SetColorSliderPosition(point);
		}
        
		private void Color_Changed(Color color) {
			// Color.ToString yields the "#AARRGGBB" form, which ColorConverter can parse back.
			this.SetValue(HexadecimalColorProperty, color.ToString());
			this.SetValue(A_ColorProperty, color.A);
			this.SetValue(R_ColorProperty, color.R);
			this.SetValue(G_ColorProperty, color.G);
			this.SetValue(B_ColorProperty, color.B);
		}

		public Color DeterminedColor {
			get {
				return (Color)this.GetValue(ColorDetails.DeterminedColorProperty);
			}
			set {
				this.SetValue(ColorDetails.DeterminedColorProperty, value);
				// Color_Changed must run first so that A_Color already holds the new alpha when
				// DeterminedColor_Changed rebuilds the colour.
				this.Color_Changed(value);
				this.DeterminedColor_Changed(value);
			}
		}

		public byte A_Color {
			get {
				return (byte)this.GetValue(ColorDetails.A_ColorProperty);
			}
			set {
				this.SetValue(ColorDetails.A_ColorProperty, value);
			}
		}

		public byte R_Color {
			get {
				return (byte)this.GetValue(ColorDetails.R_ColorProperty);
			}
			set {
				this.SetValue(ColorDetails.R_ColorProperty, value);
			}
		}

		public byte G_Color {
			get {
				return (byte)this.GetValue(ColorDetails.G_ColorProperty);
			}
			set {
				this.SetValue(ColorDetails.G_ColorProperty, value);
			}
		}

		public byte B_Color {
			get {
				return (byte)this.GetValue(ColorDetails.B_ColorProperty);
			}
			set {
				this.SetValue(ColorDetails.B_ColorProperty, value);
			}
		}

		public string HexadecimalColor {
			get {
				return (string)this.GetValue(ColorDetails.HexadecimalColorProperty);
			}
			set {
				// Writes nothing to HexadecimalColorProperty directly. The parsed colour goes
				// through DeterminedColor, whose Color_Changed stores the normalised hex string.
				this.DeterminedColor=(Color)ColorConverter.ConvertFromString(value);
			}
		}

	}
}
