/*
 * Presents a clickable grid of colour swatches, plus a text block that opens a details dialog, and
 * keeps the chosen colour in the DeterminedColor dependency property. When the template is
 * applied, the grid named in the template is filled with 70 rectangles built from ColorUtility
 * colours, and the named text block is hooked to the dialog. Every swatch shares the same three
 * handlers: the hover handlers swap its border, and a click copies its fill colour into
 * DeterminedColor. Both the swatches and the dialog assign through the DeterminedColor setter,
 * which is what raises UpdateColor for listeners.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VELDATIX.Controls.Common;
using VELDATIX.Shared.Utils;

namespace VELDATIX.Controls
{
    [LicenseProvider(typeof(VELDATIXLicenseProvider))]
    public class ColorPicker : Control
    {
        /// <summary>
        /// Raised from the DeterminedColor setter with the new Color boxed as the sender and null
        /// event arguments, so handlers must read the colour from sender.
        /// </summary>
        public event EventHandler UpdateColor = null;

        /// <summary>
        /// Border brushes used by the hover handlers. Swatches are created with a Teal stroke
        /// directly, so changing _normalBorderColor only shows on a swatch after the mouse has left
        /// it once.
        /// </summary>
        private Brush _mouseOverBorderColor = Brushes.Orange;
        private Brush _normalBorderColor = Brushes.Teal;

        /// <summary>
        /// Set in OnApplyTemplate, and stays null if the template has no element named
        /// Color_CurrentColor.
        /// </summary>
        private TextBlock _currentColorTextBlock = null;

        /// <summary>
        /// Defaults to Transparent, which is also the colour handed to the dialog if nothing has
        /// been picked yet.
        /// </summary>
        public static readonly DependencyProperty DeterminedColorProperty =
            DependencyProperty.Register("DeterminedColor", typeof(Color), typeof(ColorPicker), new PropertyMetadata(Colors.Transparent));


        static ColorPicker()
        {
            // Makes WPF look up the default style keyed by ColorPicker, and that style must supply
            // the template with the named grid and text block.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

		public ColorPicker()
        {
            // LicenseManager.Validate throws a LicenseException when the provider named in the
            // class attribute grants no valid license, so construction fails instead of yielding a
            // control.
            LicenseManager.Validate(this.GetType());
        }

		public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // FindName returns null when no element has that name, and the palette is then
            // skipped. A named element that is not a Grid makes the cast throw.
            Grid grid = (Grid)Template.FindName("Color_Grid", this);
            if (grid != null)
                InitColorsPalette(grid);


            _currentColorTextBlock = (TextBlock)Template.FindName("Color_CurrentColor", this);
            // Clicking the text block opens the details dialog instead of picking a swatch from
            // the grid.
            if (_currentColorTextBlock != null)
                _currentColorTextBlock.MouseDown += new MouseButtonEventHandler(ColorTextBlock_MouseDown);
        }

        #region Предолжение

		/// <summary>
		/// Fills a 10-column grid. For each column i, row 9 gets GetStandartColor(i), row 1 gets
		/// GetBaseColor(i), and rows 3 to 7 get GetBigestColor of that base colour with a byte of
		/// j*15, which gives 45, 60, 75, 90 and 105. Rows 0, 2 and 8 get nothing here, and 7
		/// swatches per column make 70 in all.
		/// </summary>
		private void InitColorsPalette(Grid grid)
        {
            for (int i = 0; i < 10; i++)
            {
                //add standard color rectangle
                Rectangle rectColor = new Rectangle();
                rectColor.MouseEnter += new MouseEventHandler(ColorRectangle_MouseEnter);
                rectColor.MouseLeave += new MouseEventHandler(ColorRectangle_MouseLeave);
                rectColor.MouseDown += new MouseButtonEventHandler(ColorRectangle_MouseDown);
                rectColor.Fill = new SolidColorBrush( ColorUtility.GetStandartColor(i));
                rectColor.Stroke = Brushes.Teal;
                rectColor.Margin = new Thickness(2);

                rectColor.SetValue(Grid.ColumnProperty, i);
                rectColor.SetValue(Grid.RowProperty, 9);

                grid.Children.Add(rectColor);

                
                //add highest rectangle (no alpha) for pur colors palette
                rectColor = new Rectangle();
                rectColor.MouseDown += new MouseButtonEventHandler(ColorRectangle_MouseDown);
                rectColor.MouseEnter += new MouseEventHandler(ColorRectangle_MouseEnter);
                rectColor.MouseLeave += new MouseEventHandler(ColorRectangle_MouseLeave);
                rectColor.Fill = new SolidColorBrush( ColorUtility.GetBaseColor(i));
                rectColor.Stroke = Brushes.Teal;
                rectColor.Margin = new Thickness(2);

                rectColor.SetValue(Grid.ColumnProperty, i);
                rectColor.SetValue(Grid.RowProperty, 1);

                grid.Children.Add(rectColor);

                //add [3;8) rectangles 
                for (int j = 3; j < 8; j++)
                {
                    rectColor = new Rectangle();
                    rectColor.MouseDown += new MouseButtonEventHandler(ColorRectangle_MouseDown);
                    rectColor.MouseEnter += new MouseEventHandler(ColorRectangle_MouseEnter);
                    rectColor.MouseLeave += new MouseEventHandler(ColorRectangle_MouseLeave);
                    // j is at most 7, so j*15 is at most 105 and the byte cast cannot wrap.
                    rectColor.Fill = new SolidColorBrush( ColorUtility.GetBigestColor( ColorUtility.GetBaseColor(i), (byte)( j * 15) ) );
                    rectColor.Stroke = Brushes.Teal;
                    rectColor.Margin = new Thickness(2);

                    rectColor.SetValue(Grid.ColumnProperty, i);
                    rectColor.SetValue(Grid.RowProperty, j);

                    grid.Children.Add(rectColor);
                }
            }
        }

		/// <summary>
		/// Hands the current colour to a modal ColorDetailsWindow and copies the dialog's colour
		/// back only when ShowDialog returns true. A false result leaves DeterminedColor unchanged
		/// and raises no UpdateColor.
		/// </summary>
		void ColorTextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ColorDetailsWindow colorDetailsWindow = new ColorDetailsWindow();
            colorDetailsWindow.DeterminedColor = DeterminedColor;
            if( colorDetailsWindow.ShowDialog().Value ) DeterminedColor = colorDetailsWindow.DeterminedColor;
        }

		void ColorRectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Rectangle).Stroke = _normalBorderColor;
            (sender as Rectangle).StrokeThickness = 1;
        }

		/// <summary>
		/// Doubles the stroke to 2 with the hover brush, and MouseLeave sets it back to 1.
		/// </summary>
		void ColorRectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Rectangle).Stroke = _mouseOverBorderColor;
            (sender as Rectangle).StrokeThickness = 2;
        }

		/// <summary>
		/// Every rectangle created in InitColorsPalette has a SolidColorBrush fill, so this cast
		/// yields the brush whose Color becomes the picked colour.
		/// </summary>
		void ColorRectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DeterminedColor = ((sender as Rectangle).Fill as SolidColorBrush).Color;
        }
        #endregion

        public Color DeterminedColor
        {
            get
            {
                return (Color)GetValue(DeterminedColorProperty);
            }
            set
            {
                SetValue(DeterminedColorProperty, value);
                // Fires on every assignment through this property, even when the colour is
                // unchanged. It does not fire when the value arrives through a binding, style or
                // direct SetValue, because WPF bypasses the CLR wrapper in those cases.
                if (UpdateColor != null) UpdateColor(value, null);
            }
        }
    }
}
