/*
 * Starts the WPF application: Main creates the App, sets Window1.xaml as the startup page, then
 * runs it, which opens that window.
 */
using System;
using System.Diagnostics;

namespace VELDATIX.Controls.Samples.NavigationBar.VELDATIXForm
{
    public class App : System.Windows.Application
    {




        [DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// WPF user interface threads must be single-threaded apartments.
        /// </summary>
        [STAThread()]
        [DebuggerNonUserCode()]
        public static void Main()
        {
            VELDATIX.Controls.Samples.NavigationBar.VELDATIXForm.App app = new VELDATIX.Controls.Samples.NavigationBar.VELDATIXForm.App();
            // Must come before Run so the startup page is set when the application starts.
            app.InitializeComponent();
            app.Run();
        }
    }
}
