/*
 * Starts a WPF application: Main creates the App, sets its first window to the relative
 * Window1.xaml, then runs the message loop until shutdown.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace VELDATIX.Controls.Samples.Calendar.VELDATIXForm {
    public class App : Application {
        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            this.StartupUri = new System.Uri("Window1.xaml", UriKind.Relative);
        }
        
        /// <summary>
        /// WPF needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThreadAttribute()]
        [DebuggerNonUserCode()]
        public static void Main() {
            VELDATIX.Controls.Samples.Calendar.VELDATIXForm.App app = new VELDATIX.Controls.Samples.Calendar.VELDATIXForm.App();
            // This must come before Run, which opens the window named by StartupUri.
            app.InitializeComponent();
            app.Run();
        }
    }
}
