/*
 * Declares the application class and a window whose constructor builds its layout from XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using VELDATIX.Controls;
using System.Windows.Media.Animation;

namespace VELDATIX.Controls.Samples.NavigationBar.WPFForm
{
    #region Aplication Class
    public partial class App : Application
    {
    }
    #endregion

    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            // Elements named in the markup stay null until this loads the XAML, so it must run
            // before any code uses them.
            InitializeComponent();
        }
    }
}
