/*
 * A skinned sample window whose layout comes from a compiled XAML resource. The constructor calls
 * InitializeComponent, which loads that markup into the window. While loading, the XAML loader
 * calls Connect for each named element, and Connect stores the Calendar and DateTimePicker in the
 * two fields.
 */
using VELDATIX.Controls;
using VELDATIX.Shared;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;

namespace VELDATIX.Controls.Samples.Calendar.VELDATIXForm {
    public partial class Window1 : VELDATIX.Shared.SkinnedWindow, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Stays null until Connect runs during InitializeComponent.
        /// </summary>
        internal VELDATIX.Controls.Calendar picker;
        internal VELDATIX.Controls.DateTimePicker pickerTheme;
        /// <summary>
        /// Set by InitializeComponent before loading, and also by Connect for an unrecognised id.
        /// </summary>
        private bool _contentLoaded;

        public Window1() {
            InitializeComponent();
        }
        
        /// <summary>
        /// The _contentLoaded guard makes later calls no-ops, so the XAML loads once.
        /// </summary>
        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/CalendarVELDATIXForm;component/window1.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [DebuggerNonUserCode()]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            // Ids come from the compiled markup: 1 is the Calendar, 2 the DateTimePicker; the
            // casts throw if those element types change.
            switch (connectionId) {
            case 1:
                this.picker = ((VELDATIX.Controls.Calendar)(target));
                break;
            case 2:
                this.pickerTheme = ((VELDATIX.Controls.DateTimePicker)(target));
                break;
            default:
                // Any other id marks the content as loaded, so a later InitializeComponent call
                // returns without reloading.
                this._contentLoaded = true;
                break;
            }
        }
    }
}
