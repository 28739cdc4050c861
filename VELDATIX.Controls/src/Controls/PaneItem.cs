/*
 * Extends TabItem with an image, a header visibility and three background brushes that its default
 * style can bind to. The static constructor registers these properties and points the default
 * style key at PaneItem, and each instance checks its licence when constructed. The class holds no
 * logic of its own: the properties only store values, and what they change on screen depends on
 * the style.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using VELDATIX.Controls.Common;
using System.ComponentModel;

namespace VELDATIX.Controls
{
    /// <summary>
    /// Container for Pane
    /// </summary>
    [LicenseProvider(typeof(VELDATIXLicenseProvider))]
    public class PaneItem : TabItem
    {
        /// <summary>
        /// DependencyProperty of ImageSource
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty;

        /// <summary>
        /// DependencyProperty of HeaderVisible
        /// </summary>
        public static readonly DependencyProperty HeaderVisibleProperty;

        /// <summary>
        /// DependencyProperty of HoverBackground
        /// </summary>
        public static readonly DependencyProperty HoverBackgroundProperty;

        /// <summary>
        /// DependencyProperty of SelectedBackground
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty;

        /// <summary>
        /// DependencyProperty of DisabledBackground
        /// </summary>
        public static readonly DependencyProperty DisabledBackgroundProperty;

        static PaneItem()
        {
            // Registered without metadata, so ImageSource and the three brushes default to null
            // until a style or caller sets them.
            ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(PaneItem));
            // HeaderVisible alone has a default, Visible, so headers show unless it is set
            // otherwise.
            HeaderVisibleProperty = DependencyProperty.Register("HeaderVisible", typeof(Visibility), typeof(PaneItem), new PropertyMetadata(Visibility.Visible));
            HoverBackgroundProperty = DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(PaneItem));
            SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(PaneItem));
            DisabledBackgroundProperty = DependencyProperty.Register("DisabledBackground", typeof(Brush), typeof(PaneItem));            
            // The style keyed by PaneItem, not the one for TabItem, then supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PaneItem), new FrameworkPropertyMetadata(typeof(PaneItem)));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PaneItem()
        {
            // LicenseManager reads the LicenseProvider attribute and calls
            // VELDATIXLicenseProvider.GetLicense; a refused check throws there, so the constructor
            // fails and no item is built.
            LicenseManager.Validate(this.GetType());
        }

        /// <summary>
        /// DependencyProperty of ImageSource
        /// </summary>
        public ImageSource ImageSource
        {
            // GetValue returns the effective value, which may come from a style setter or binding
            // as well as from this setter.
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of HeaderVisible
        /// </summary>
        public Visibility HeaderVisible
        {
            get { return (Visibility)GetValue(HeaderVisibleProperty); }
            set { SetValue(HeaderVisibleProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of HoverBackground
        /// </summary>
        public Brush HoverBackground
        {
            get { return (Brush)GetValue(HoverBackgroundProperty); }
            set { SetValue(HoverBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of SelectedBackground
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of DisabledBackground
        /// </summary>
        public Brush DisabledBackground
        {
            get { return (Brush)GetValue(DisabledBackgroundProperty); }
            set { SetValue(DisabledBackgroundProperty, value); }
        }

    }
}
