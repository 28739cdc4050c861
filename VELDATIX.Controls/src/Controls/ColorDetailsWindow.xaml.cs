using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELDATIX.Controls;
using VELDATIX.Shared;
using Microsoft.Windows.Design;

// ReSharper disable once CheckNamespace
// ReSharper disable once InconsistentNaming
namespace VELDATIX.Controls
{
    /// <summary>
    /// Interaction logic for ColorDetailsWindow.xaml
    /// </summary>
    [ToolboxBrowsable(false)]
    public partial class ColorDetailsWindow : SkinnedWindow
    {
        /// <summary>
        /// Built in code rather than declared in XAML; the constructor places it in row 0 of
        /// RootGrid.
        /// </summary>
        private ColorDetails _colorDetails = new ColorDetails();

        /// <summary>
        /// Dependency property DeterminedColor.
        /// </summary>
        /// <value>The color of the determined.</value>
        public static readonly DependencyProperty DeterminedColorProperty =
            DependencyProperty.Register("DeterminedColor", typeof(Color), typeof(ColorDetailsWindow), new PropertyMetadata(Colors.Transparent));
 
        /// <summary>
        /// The DeterminedColor property
        /// </summary>
        public Color DeterminedColor
        {
            get
            {
                return (Color)GetValue(DeterminedColorProperty);
            }
            set
            {
                SetValue(DeterminedColorProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorDetailsWindow"/> class.
        /// </summary>
        public ColorDetailsWindow()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            // RootGrid exists only after InitializeComponent, so the editor is added after that
            // call.
            _colorDetails.SetValue(Grid.RowProperty, 0);
            _colorDetails.Margin = new Thickness(4);
            RootGrid.Children.Add(_colorDetails);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Copied on Loaded rather than in the constructor, so a DeterminedColor the caller
            // sets after construction still reaches the editor.
            _colorDetails.DeterminedColor = DeterminedColor;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // Only OK copies the edited color back; Cancel leaves DeterminedColor as the caller
            // set it.
            DeterminedColor = _colorDetails.DeterminedColor;
            Close();            
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
