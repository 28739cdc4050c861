using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using KeyboardInterop;

namespace VELDATIX.VirtualKeyboard
{
    /// <summary>
    /// An on-screen keyboard: shows the keys of its layout and sends a clicked key to the focused
    /// program.
    /// </summary>
    public class VirtualKeyboard : Control
    {
        #region Fields

        private const String PART_RowsName = "PART_Rows";

        /// <summary>
        /// Executed by a key's button with the key as parameter.
        /// </summary>
        public static RoutedCommand KeyPressCommand = new RoutedCommand("KeyPressCommand", typeof(VirtualKeyboard));

        public static readonly DependencyProperty DefaultLayoutProperty =
            DependencyProperty.Register("DefaultLayout", typeof(KeyboardLayout), typeof(VirtualKeyboard),
                new PropertyMetadata(null, new PropertyChangedCallback(OnDefaultLayoutChanged)));

        public static readonly DependencyProperty CanUnlockSpecialKeyProperty =
            DependencyProperty.Register("CanUnlockSpecialKey", typeof(bool), typeof(VirtualKeyboard), new PropertyMetadata(false));

        public static readonly DependencyProperty IsStandAloneProperty =
            DependencyProperty.Register("IsStandAlone", typeof(bool), typeof(VirtualKeyboard),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsStandAloneChanged)));

        public static readonly DependencyProperty KeyTemplateSelectorProperty =
            DependencyProperty.Register("KeyTemplateSelector", typeof(DataTemplateSelector), typeof(VirtualKeyboard));

        private ItemsControl rows = null;

        #endregion

        #region Constructors

        static VirtualKeyboard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VirtualKeyboard), new FrameworkPropertyMetadata(typeof(VirtualKeyboard)));
            CommandManager.RegisterClassCommandBinding(
                typeof(VirtualKeyboard),
                new CommandBinding(KeyPressCommand, new ExecutedRoutedEventHandler(OnKeyPressCommand)));
        }

        /// <summary>
        /// Default constructor: the keyboard shows the default layout.
        /// </summary>
        public VirtualKeyboard()
        {
            DefaultLayout = KeyboardLayout.DefaultLayout();
            Loaded += new RoutedEventHandler(VirtualKeyboard_Loaded);
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.rows = Template.FindName(PART_RowsName, this) as ItemsControl;
        }

        /// <summary>
        /// Sends a key that need not be on the keyboard, as a click on it would.
        /// </summary>
        public void SendKey(Key key)
        {
            key.Send(CanUnlockSpecialKey);
            UpdateKeys();
            // Caps and Num Lock change state only once the thread has taken the sent input from
            // its queue, so the keys are refreshed again after the input has been processed.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(UpdateKeys));
            if (KeyPressed != null)
            {
                KeyPressed(this, new VeldatixKeyEventArgs(key));
            }
        }

        /// <summary>
        /// Refreshes every key and rebuilds the key buttons, so a new layout, style or templates
        /// show at once.
        /// </summary>
        public void ForceUpdateLayout()
        {
            UpdateKeys();
            if (this.rows != null)
            {
                this.rows.Items.Refresh();
            }
        }

        /// <summary>
        /// Refreshes the texts and lock states of the layout's keys.
        /// </summary>
        private void UpdateKeys()
        {
            if (DefaultLayout == null)
            {
                return;
            }
            foreach (List<Key> row in DefaultLayout.Rows)
            {
                foreach (Key key in row)
                {
                    key.UpdateKey();
                }
            }
        }

        private static void OnKeyPressCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Key key = e.Parameter as Key;
            if (key != null)
            {
                ((VirtualKeyboard)sender).SendKey(key);
            }
        }

        private static void OnDefaultLayoutChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((VirtualKeyboard)sender).UpdateKeys();
        }

        private static void OnIsStandAloneChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((VirtualKeyboard)sender).ApplyStandAlone();
        }

        private void VirtualKeyboard_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsStandAlone)
            {
                ApplyStandAlone();
            }
        }

        /// <summary>
        /// While stand-alone, the window holding the keyboard takes no activation when clicked, so
        /// keys reach whichever program has focus.
        /// </summary>
        private void ApplyStandAlone()
        {
            Window window = Window.GetWindow(this);
            if (window == null)
            {
                return;
            }
            IntPtr handle = new WindowInteropHelper(window).Handle;
            if (handle != IntPtr.Zero)
            {
                Win32Call.SetNoActivate(handle, IsStandAlone);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether Shift is held.
        /// </summary>
        public static Boolean ShiftLocked
        {
            get { return Win32Call.IsLocked(Win32Call.VK_SHIFT); }
        }

        /// <summary>
        /// Gets whether AltGr is held.
        /// </summary>
        public static Boolean AltGrLocked
        {
            get { return Win32Call.IsLocked(Win32Call.VK_RMENU); }
        }

        /// <summary>
        /// Gets whether Caps Lock is on.
        /// </summary>
        public static Boolean CapsLocked
        {
            get { return Win32Call.IsLocked(Win32Call.VK_CAPITAL); }
        }

        /// <summary>
        /// Gets/Sets the layout the keyboard shows.
        /// </summary>
        public KeyboardLayout DefaultLayout
        {
            get { return (KeyboardLayout)GetValue(DefaultLayoutProperty); }
            set { SetValue(DefaultLayoutProperty, value); }
        }

        /// <summary>
        /// Gets/Sets whether a sent key releases the held special keys.
        /// </summary>
        public bool CanUnlockSpecialKey
        {
            get { return (bool)GetValue(CanUnlockSpecialKeyProperty); }
            set { SetValue(CanUnlockSpecialKeyProperty, value); }
        }

        /// <summary>
        /// Gets/Sets whether the keyboard's window stays inactive, so keys go to another program.
        /// </summary>
        public bool IsStandAlone
        {
            get { return (bool)GetValue(IsStandAloneProperty); }
            set { SetValue(IsStandAloneProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the selector of each key's template; without one each key shows its text.
        /// </summary>
        public DataTemplateSelector KeyTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(KeyTemplateSelectorProperty); }
            set { SetValue(KeyTemplateSelectorProperty, value); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after a key was sent.
        /// </summary>
        public event EventHandler<VeldatixKeyEventArgs> KeyPressed;

        #endregion
    }
}
