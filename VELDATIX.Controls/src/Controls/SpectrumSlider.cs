/*
 * A vertical slider that picks a color from its thumb position. The constructor fixes its 0–360
 * range, spectrum background and look, and each change of Value is converted through the shared
 * color utility into SelectedColor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Windows.Design;

namespace VELDATIX.Controls
{
    /// <summary>
    /// Code file for SpectrumSlider using C# style
    /// </summary>
    [ToolboxBrowsable(false)]
    [System.ComponentModel.LicenseProvider(typeof(Common.VELDATIXLicenseProvider))]
    public class SpectrumSlider : Slider 
    {
        public static readonly DependencyProperty SelectedColorProperty;

        static SpectrumSlider()
        {
            SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(SpectrumSlider), new PropertyMetadata(Colors.Transparent));
            // Makes the control look up the style keyed by its own type instead of the Slider
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpectrumSlider), new FrameworkPropertyMetadata(typeof(SpectrumSlider)));
        }

        public SpectrumSlider() 
        {
            // Throws a LicenseException when the provider grants no license, so no instance is
            // built without one.
            System.ComponentModel.LicenseManager.Validate(GetType());
            Background = Shared.Utils.ColorUtility.GenerateBrushSpectrum();
            BorderBrush = Brushes.Black;
            BorderThickness = new Thickness(2, 2, 2, 2);
            Maximum = 360;
            MaxWidth = 30;
            Orientation = Orientation.Vertical;
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            // The range is inverted before conversion: value 0 passes 360 and value 90 passes 270,
            // with the other two arguments held at 1.
            var selectedColor = Shared.Utils.ColorUtility.ConvertHsvToRgb(360 - newValue, 1, 1);
            SetValue(SelectedColorProperty, selectedColor);
        }

        /// <summary>
        /// Setting this directly does not move the thumb, and the next Value change overwrites it.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }
    }
}
