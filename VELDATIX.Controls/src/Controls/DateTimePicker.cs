/*
 * Turns a ComboBox into a date picker whose drop-down hosts a Calendar taken from its template.
 * The date is held in the SelectedDate dependency property. A class-wide binding lets
 * TodayCommand, routed to any picker, reset that date to the current day. The button brush
 * properties carry appearance values for the template, and any calendar selection change closes
 * the drop-down. The static constructor also sets the shared ColorScheme.Scheme before the first
 * picker is built.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VELDATIX.Controls.Common;
using System.Globalization;
using VELDATIX.Shared.ColorSchemes;

namespace VELDATIX.Controls
{
    [LicenseProvider(typeof(VELDATIXLicenseProvider))]
    public class DateTimePicker : ComboBox
    {
        /// <summary>
        /// Template parts looked up in OnApplyTemplate. Either stays null if the template lacks the
        /// part or if the part has another type.
        /// </summary>
        Calendar _calendar;
        TextBox _dateTextBox;

        /// <summary>
        /// Handled for every DateTimePicker through the class binding in the static constructor, so
        /// template elements only need to issue this command.
        /// </summary>
        public static RoutedCommand TodayCommand = new RoutedCommand("Today", typeof(DateTimePicker));

        /// <summary>
        /// DateTime.Now.Date is evaluated once, when the type's static fields are initialised.
        /// Every instance therefore defaults to the date of that moment at midnight, not to the
        /// date on which the instance is created.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register("SelectedDate", typeof(DateTime), typeof(DateTimePicker), new UIPropertyMetadata(DateTime.Now.Date));

        public static readonly DependencyProperty PopupAnimationProperty =
            DependencyProperty.Register("PopupAnimation", typeof(PopupAnimation), typeof(DateTimePicker), new PropertyMetadata(PopupAnimation.Slide));
        

        /// <summary>
        /// These defaults come from system colour brushes. The properties have no change callbacks,
        /// so they take effect only through whatever the template binds to them.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(DateTimePicker), new PropertyMetadata(SystemColors.ControlBrush));

        public static readonly DependencyProperty ButtonPressedBackgroundProperty =
            DependencyProperty.Register("ButtonPressedBackground", typeof(Brush), typeof(DateTimePicker), new PropertyMetadata(SystemColors.ControlDarkBrush));

        public static readonly DependencyProperty ButtonHoverBackgroundProperty =
            DependencyProperty.Register("ButtonHoverBackground", typeof(Brush), typeof(DateTimePicker), new PropertyMetadata(SystemColors.ControlLightBrush));

        public static readonly DependencyProperty ButtonBorderBrushProperty =
            DependencyProperty.Register("ButtonBorderBrush", typeof(Brush), typeof(DateTimePicker), new PropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty ButtonForegroundProperty =
            DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(DateTimePicker), new PropertyMetadata(Brushes.Black));

        static DateTimePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DateTimePicker), new FrameworkPropertyMetadata(typeof(DateTimePicker)));
            CommandManager.RegisterClassCommandBinding(
                    typeof(DateTimePicker),
                    new CommandBinding(TodayCommand, new ExecutedRoutedEventHandler(TodayCommandHandler)));

            // Runs once, before the first picker exists, and sets a static value seen by all other
            // code that reads ColorScheme.Scheme.
            ColorScheme.Scheme = Scheme.SystemSettings;
        }

        public DateTimePicker()
            : base()
        {
            // Throws a LicenseException if the provider in the class attribute refuses the
            // license.
            LicenseManager.Validate(this.GetType());
        }

		public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _calendar = this.GetTemplateChild("PART_Calendar") as Calendar;
            _dateTextBox = this.GetTemplateChild("PART_EditableTextBox") as TextBox;
            if (_calendar != null)
            {
                // Only the calendar gets a handler, and the text box reference is stored without
                // any.
                _calendar.SelectionChanged += new RoutedEventHandler(_calendar_SelectionChanged);
            }
        }

		void _calendar_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Closing the drop-down here means any calendar selection change ends the popup
            // interaction.
            IsDropDownOpen = false;
        }

        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public PopupAnimation PopupAnimation
        {
            get { return (PopupAnimation)GetValue(PopupAnimationProperty); }
            set { SetValue(PopupAnimationProperty, value); }
        }


        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        public Brush ButtonPressedBackground
        {
            get { return (Brush)GetValue(ButtonPressedBackgroundProperty); }
            set { SetValue(ButtonPressedBackgroundProperty, value); }
        }

        public Brush ButtonHoverBackground
        {
            get { return (Brush)GetValue(ButtonHoverBackgroundProperty); }
            set { SetValue(ButtonHoverBackgroundProperty, value); }
        }

        public Brush ButtonBorderBrush
        {
            get { return (Brush)GetValue(ButtonBorderBrushProperty); }
            set { SetValue(ButtonBorderBrushProperty, value); }
        }

        public Brush ButtonForeground
        {
            get { return (Brush)GetValue(ButtonForegroundProperty); }
            set { SetValue(ButtonForegroundProperty, value); }
        }

		/// <summary>
		/// The class binding passes the DateTimePicker that received the command as sender, so the
		/// cast holds. DateTime.Now.Date drops the time of day, so a call at 14:30 yields the same
		/// local day at 00:00:00.
		/// </summary>
		private static void TodayCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            DateTimePicker dateTimePicker = (DateTimePicker)sender;
            dateTimePicker.SelectedDate = DateTime.Now.Date;
        }
    }
}
