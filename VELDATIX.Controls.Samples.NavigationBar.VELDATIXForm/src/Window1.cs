/*
 * A skinned WPF window whose layout comes from the compiled window1.xaml resource, which the
 * constructor loads once.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace VELDATIX.Controls.Samples.NavigationBar.VELDATIXForm
{
    public class Window1 : VELDATIX.Shared.SkinnedWindow, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Set before loading, so any later InitializeComponent call returns early instead of
        /// loading the layout again.
        /// </summary>
        private bool _contentLoaded;

        public Window1()
        {
            this.InitializeComponent();
        }

        [DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }

            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/NavigationBarVELDATIXForm;component/window1.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Wires no elements or handlers; it only marks the content as loaded.
            this._contentLoaded = true;
        }
    }
}
