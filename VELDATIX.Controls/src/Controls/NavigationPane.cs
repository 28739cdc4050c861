using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VELDATIX.Controls.Common;
using System.ComponentModel;

namespace VELDATIX.Controls
{
    /// <summary>
    /// Container for NavigationPanes
    /// </summary>
    [LicenseProvider(typeof(VELDATIXLicenseProvider))]
    public class NavigationPane : TabControl
    {
        /// <summary>
        /// Info popup from the template; null when the template has no matching Popup, and
        /// OnMouseDown then does nothing.
        /// </summary>
        Popup paneInfo;

        /// <summary>
        /// DependencyProperty of HeaderPanelBackground
        /// </summary>
        public static readonly DependencyProperty HeaderPanelBackgroundProperty;

        /// <summary>
        /// DependencyProperty of HeaderPanelForeground
        /// </summary>
        public static readonly DependencyProperty HeaderPanelForegroundProperty;

        /// <summary>
        /// DependencyProperty of HeaderButtonBackground
        /// </summary>
        public static readonly DependencyProperty HeaderButtonBackgroundProperty;

        /// <summary>
        /// DependencyProperty of HeaderButtonHoverBackground
        /// </summary>
        public static readonly DependencyProperty HeaderButtonHoverBackgroundProperty;

        /// <summary>
        /// DependencyProperty of HeaderButtonPressedBackground
        /// </summary>
        public static readonly DependencyProperty HeaderButtonPressedBackgroundProperty;

        /// <summary>
        /// DependencyProperty of HeaderButtonForeground
        /// </summary>
        public static readonly DependencyProperty HeaderButtonForegroundProperty;

        /// <summary>
        /// DependencyProperty of ItemsPanelBackground
        /// </summary>
        public static readonly DependencyProperty ItemsPanelBackgroundProperty;

        /// <summary>
        /// DependencyProperty of SplitterBackground
        /// </summary>
        public static readonly DependencyProperty SplitterBackgroundProperty;

        /// <summary>
        /// DependencyProperty of ArePaneVisible
        /// </summary>
        public static readonly DependencyProperty ArePaneVisibleProperty;

        /// <summary>
        /// Runs once per type. Setting the shared colour scheme here overrides the value set by any
        /// other control's static constructor.
        /// </summary>
        static NavigationPane()
        {
            // The brush properties have no default value and stay null until a style or the caller
            // sets them.
            HeaderPanelBackgroundProperty = DependencyProperty.Register("HeaderPanelBackground", typeof(Brush), typeof(NavigationPane));
            HeaderPanelForegroundProperty = DependencyProperty.Register("HeaderPanelForeground", typeof(Brush), typeof(NavigationPane));
            HeaderButtonBackgroundProperty = DependencyProperty.Register("HeaderButtonBackground", typeof(Brush), typeof(NavigationPane));
            HeaderButtonHoverBackgroundProperty = DependencyProperty.Register("HeaderButtonHoverBackground", typeof(Brush), typeof(NavigationPane));
            HeaderButtonPressedBackgroundProperty = DependencyProperty.Register("HeaderButtonPressedBackground", typeof(Brush), typeof(NavigationPane));
            HeaderButtonForegroundProperty = DependencyProperty.Register("HeaderButtonForeground", typeof(Brush), typeof(NavigationPane));
            ItemsPanelBackgroundProperty = DependencyProperty.Register("ItemsPanelBackground", typeof(Brush), typeof(NavigationPane));
            SplitterBackgroundProperty = DependencyProperty.Register("SplitterBackground", typeof(Brush), typeof(NavigationPane));
            // Defaults to Visible; Hidden keeps its layout space, Collapsed gives it up.
            ArePaneVisibleProperty = DependencyProperty.Register("ArePaneVisible", typeof(Visibility), typeof(NavigationPane), new PropertyMetadata(Visibility.Visible));
            VELDATIX.Shared.ColorSchemes.ColorScheme.Scheme = VELDATIX.Shared.ColorSchemes.Scheme.Rosa2000;
            // Makes WPF look up a style keyed to NavigationPane instead of the TabControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationPane), new FrameworkPropertyMetadata(typeof(NavigationPane)));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NavigationPane()
        {
            // Validate throws LicenseException when no valid licence is granted, so construction
            // fails before any template is applied.
            LicenseManager.Validate(this.GetType());
        }

        /// <summary>
        /// Called before the Template's visual tree is generated
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            paneInfo = this.GetTemplateChild("PART__PaneInfo") as Popup;
            // GetWindow returns null while the control is not yet in a window; the handler is then
            // not attached, and clicks elsewhere never close the popup. A template applied again
            // removes the handler first, so it is attached once.
            Window w = Window.GetWindow(this);
            if (w != null)
            {
                Mouse.RemoveMouseDownHandler(w, new MouseButtonEventHandler(OnMouseDown));
                Mouse.AddMouseDownHandler(w, new MouseButtonEventHandler(OnMouseDown));
            }
        }

        /// <summary>
        /// DependencyProperty of HeaderPanelBackground
        /// </summary>
        public Brush HeaderPanelBackground
        {
            // Plain wrapper; XAML and bindings set the registered property directly, so logic
            // added to these accessors would be skipped.
            get { return (Brush)GetValue(HeaderPanelBackgroundProperty); }
            set { SetValue(HeaderPanelBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of HeaderPanelForeground
        /// </summary>
        public Brush HeaderPanelForeground
        {
            get { return (Brush)GetValue(HeaderPanelForegroundProperty); }
            set { SetValue(HeaderPanelForegroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of HeaderButtonBackground
        /// </summary>
        public Brush HeaderButtonBackground
        {
            get { return (Brush)GetValue(HeaderButtonBackgroundProperty); }
            set { SetValue(HeaderButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of HeaderButtonHoverBackground
        /// </summary>
        public Brush HeaderButtonHoverBackground
        {
            get { return (Brush)GetValue(HeaderButtonHoverBackgroundProperty); }
            set { SetValue(HeaderButtonHoverBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of HeaderButtonPressedBackground
        /// </summary>
        public Brush HeaderButtonPressedBackground
        {
            get { return (Brush)GetValue(HeaderButtonPressedBackgroundProperty); }
            set { SetValue(HeaderButtonPressedBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of HeaderButtonForeground
        /// </summary>
        public Brush HeaderButtonForeground
        {
            get { return (Brush)GetValue(HeaderButtonForegroundProperty); }
            set { SetValue(HeaderButtonForegroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of ItemsPanelBackground
        /// </summary>
        public Brush ItemsPanelBackground
        {
            get { return (Brush)GetValue(ItemsPanelBackgroundProperty); }
            set { SetValue(ItemsPanelBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of SplitterBackground
        /// </summary>
        public Brush SplitterBackground
        {
            get { return (Brush)GetValue(SplitterBackgroundProperty); }
            set { SetValue(SplitterBackgroundProperty, value); }
        }

        /// <summary>
        /// DependencyProperty of ArePaneVisible
        /// </summary>
        public Visibility ArePaneVisible
        {
            get { return (Visibility)GetValue(ArePaneVisibleProperty); }
            set { SetValue(ArePaneVisibleProperty, value); }
        }

        /// <summary>
        /// Called when mouse down
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This handler can only close the popup, never open it.
            if (paneInfo != null && paneInfo.IsOpen)
            {
                // Rect and point are both in the child's coordinates, starting at its top-left
                // corner. Example: for a 200 by 100 child, a click at (250, 40) falls outside and
                // closes the popup; (50, 40) keeps it open.
                Rect r = new Rect(paneInfo.Child.RenderSize);
                // Requires an open popup to have a Child.
                Point p = e.GetPosition(paneInfo.Child);
                paneInfo.IsOpen = r.Contains(p);
            }
            
        }
    }
}
