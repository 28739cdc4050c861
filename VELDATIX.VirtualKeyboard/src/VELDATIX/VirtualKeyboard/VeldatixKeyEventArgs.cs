/*
 * Event data holding one WPF Key, assigned in the constructor; the private setter blocks outside
 * changes.
 */
using System;

using System.Windows.Input;

namespace VELDATIX.VirtualKeyboard
{
    public class VeldatixKeyEventArgs : EventArgs
    {
        public Key Key { get; private set; }

        public VeldatixKeyEventArgs(Key key)
        {
            this.Key = key;
        }
    }
}
