/*
 * Shows a month as a fixed grid of 42 day cells, held as ViewState items of an ItemsControl, and
 * keeps their IsSelected flags in step with one of two sources: the SelectedDates collection when
 * multi-select is on, and the SelectedDate property otherwise. Clicks on a cell arrive as
 * DaySelectCommand through a class-wide binding, which turns plain, Shift and Ctrl clicks into
 * changes of that source. Each such change wipes every flag, re-marks the matching cells and
 * raises SelectionChanged. Month navigation by command or by the template's arrow polygons moves
 * CurrentMonth, whose callback rewrites the cells in place and raises MonthChanged, and then the
 * selection is re-marked. Shift and Ctrl picks stop at 14 days.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using VELDATIX.Shared.Utils;
using System.Windows.Media;
using System.Collections.Specialized;
using Presentation.State;
using VELDATIX.Shared.ColorSchemes;

namespace VELDATIX.Controls
{
    /// <summary>
    /// LicenseManager.Validate in the constructor checks this provider, so creating a Calendar
    /// throws LicenseException when no valid license is granted.
    /// </summary>
    [System.ComponentModel.LicenseProvider(typeof(Common.VELDATIXLicenseProvider))]
    public class Calendar : ItemsControl
    {
        /// <summary>
        /// Handled for every Calendar by the class binding set in the static constructor; a click
        /// whose source's DataContext is not a ViewState cell is ignored.
        /// </summary>
        public static RoutedCommand DaySelectCommand
            = new RoutedCommand("DaySelectCommand", typeof(Calendar));
        /// <summary>
        /// Both month commands step CurrentMonth by one and re-mark the selection through the
        /// static helpers, which the template's arrow polygons use too.
        /// </summary>
        public static RoutedCommand PrevMonthCommand
            = new RoutedCommand("PrevMonthCommand", typeof(Calendar));
        public static RoutedCommand NextMonthCommand
            = new RoutedCommand("NextMonthCommand", typeof(Calendar));

        /// <summary>
        /// Bubbles after every change of SelectedDates and after every SelectedDate change handled
        /// by SyncSelectedDate, so a Clear followed by an Add raises it twice.
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>), typeof(Calendar));

        /// <summary>
        /// Raised by the CurrentMonth callback once the cells and MonthLabel already show the new
        /// month.
        /// </summary>
        public static readonly RoutedEvent MonthChangedEvent = EventManager.RegisterRoutedEvent(
           "MonthChanged", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>), typeof(Calendar));

        /// <summary>
        /// The default DateTime.Now.Date is read once, when the type is initialised, and holds for
        /// every Calendar created later. The callback does not run for a default value, which is
        /// why the constructor builds the cells itself.
        /// </summary>
        public static readonly DependencyProperty CurrentMonthProperty =
            DependencyProperty.Register(
                "CurrentMonth",
                typeof(DateTime),
                typeof(Calendar),
                new UIPropertyMetadata(DateTime.Now.Date,
                        new PropertyChangedCallback(OnCurrentMonthChanged)));

        /// <summary>
        /// Filled by the constructor with seven one-letter names, Monday first and Sunday last; a
        /// plain List, so later edits to it are not announced to bindings.
        /// </summary>
        public static readonly DependencyProperty DayNamesProperty =
            DependencyProperty.Register(
                "DayNames",
                typeof(List<string>),
                typeof(Calendar),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Built from the current culture's month names and the year: CurrentMonth.Month 3 reads
        /// MonthNames[2], then a space and the year number.
        /// </summary>
        public static readonly DependencyProperty MonthLabelProperty =
           DependencyProperty.Register(
               "MonthLabel",
               typeof(string),
               typeof(Calendar),
               new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// True routes selection through SelectedDates and enables Shift and Ctrl picks; false
        /// routes clicks to SelectedDate, and Shift and Ctrl clicks act as plain ones.
        /// </summary>
        public static readonly DependencyProperty MultiSelectEnabledProperty =
           DependencyProperty.Register(
               "MultiSelectEnabled",
               typeof(bool),
               typeof(Calendar),
               new UIPropertyMetadata(true));

        public static readonly DependencyProperty ButtonsVisibleProperty =
           DependencyProperty.Register(
               "ButtonsVisible",
               typeof(bool),
               typeof(Calendar),
               new UIPropertyMetadata(true));

        /// <summary>
        /// Same once-read default as CurrentMonth. As a dependency property, assigning the value it
        /// already holds runs no callback, so clicking the selected day again in single-select mode
        /// does nothing.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register(
                "SelectedDate",
                typeof(DateTime),
                typeof(Calendar),
                new UIPropertyMetadata(DateTime.Now.Date,
                    new PropertyChangedCallback(SelectedDateChanged)));

        /// <summary>
        /// Registered without a default; each Calendar gets its own collection in the constructor,
        /// and that instance is the one subscribed to re-mark the cells.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty =
            DependencyProperty.Register(
                "SelectedDates",
                typeof(ObservableCollection<DateTime>),
                typeof(Calendar),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty VisibilityOutOfMontheDaysProperty =
            DependencyProperty.Register(
                "VisibilityOutOfMontheDays",
                typeof(Visibility),
                typeof(Calendar),
                new UIPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The SystemColors brushes used as defaults here and below are read once, at registration.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register(
                "HeaderForeground",
                typeof(Brush),
                typeof(Calendar),
                 new PropertyMetadata(SystemColors.ControlTextBrush));

        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register(
                "HeaderBackground",
                typeof(Brush),
                typeof(Calendar),
                 new PropertyMetadata(SystemColors.ControlBrush));

        public static readonly DependencyProperty DayLabelOutOfCurrentMonthForegroundProperty =
            DependencyProperty.Register(
                "DayLabelOutOfCurrentMonthForeground",
                typeof(Brush),
                typeof(Calendar),
                 new PropertyMetadata(SystemColors.ControlDarkBrush));

        /// <summary>
        /// This and the next four brushes have no default value, so they read null until set.
        /// </summary>
        public static readonly DependencyProperty DayLabelBackgroundProperty =
              DependencyProperty.Register(
                "DayLabelBackground",
                typeof(Brush),
                typeof(Calendar));

        public static readonly DependencyProperty DayLabelSelectedBackgroundProperty =
              DependencyProperty.Register(
                "DayLabelSelectedBackground",
                typeof(Brush),
                typeof(Calendar));

        public static readonly DependencyProperty DayLabelSelectedForegroundProperty =
              DependencyProperty.Register(
                "DayLabelSelectedForeground",
                typeof(Brush),
                typeof(Calendar));

        public static readonly DependencyProperty DayLabelBorderBrushProperty =
              DependencyProperty.Register(
                "DayLabelBorderBrush",
                typeof(Brush),
                typeof(Calendar));

        public static readonly DependencyProperty CurrentDayLabelBorderBrushProperty =
             DependencyProperty.Register(
               "CurrentDayLabelBorderBrush",
               typeof(Brush),
               typeof(Calendar));

        /// <summary>
        /// Runs once, before the first Calendar is used, and sets the shared ColorScheme.Scheme to
        /// Default, overwriting any scheme chosen before the type was first touched.
        /// </summary>
        static Calendar()
        {
            ColorScheme.Scheme = Shared.ColorSchemes.Scheme.Default;
            // Makes the control pick up the theme style keyed on Calendar instead of the
            // ItemsControl one.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(Calendar),
                new FrameworkPropertyMetadata(typeof(Calendar)));

            // Class bindings serve every instance; the handlers are static and cast sender to the
            // Calendar that owns the binding.
            CommandManager.RegisterClassCommandBinding(
                typeof(Calendar),
                new CommandBinding(DaySelectCommand, new ExecutedRoutedEventHandler(OnDaySelectCommand)));

            CommandManager.RegisterClassCommandBinding(
                typeof(Calendar),
                new CommandBinding(PrevMonthCommand, new ExecutedRoutedEventHandler(OnPrevMonthCommand)));

            CommandManager.RegisterClassCommandBinding(
              typeof(Calendar),
              new CommandBinding(NextMonthCommand, new ExecutedRoutedEventHandler(OnNextMonthCommand)));
        }

        /// <summary>
        /// Shift-range state: 1 while the range grows towards later cells, -1 towards earlier ones,
        /// 0 after a plain click or before any range. It picks which end of the current marks is
        /// the fixed anchor.
        /// </summary>
        private Int32 _selectionDirection = 0;

        public Calendar()
        {
            // Runs before any state is built, so a refused license stops construction with nothing
            // set up.
            System.ComponentModel.LicenseManager.Validate(this.GetType());
            this.SelectedDates = new ObservableCollection<DateTime>();
            // Every Add, Remove, Replace or Clear on this collection re-marks the cells and raises
            // SelectionChanged through OnSelectedDatesChanged.
            this.SelectedDates.CollectionChanged += OnSelectedDatesChanged;
            DateTime dayToAdd = DateTimeUtils.GetFirstDayInMonthView(CurrentMonth);

            // 42 cells make six rows of seven, starting at the day GetFirstDayInMonthView returns;
            // days of the neighbouring months fill the rows before and after.
            for (Int32 i = 0; i < 42; i++)
            {
                ViewState item = new ViewState();
                item.Caption = dayToAdd.Day.ToString();
                item.Date = dayToAdd;
                // Comparing the month alone is enough, since 42 consecutive days cannot reach the
                // same month of another year.
                item.IsInCurrentMonth = dayToAdd.Month == CurrentMonth.Month;
                item.IsToday = dayToAdd.Date == DateTime.Now.Date;
                // Today starts selected, in line with the SelectedDate default.
                item.IsSelected = item.IsToday;
                Items.Add(item);
                dayToAdd = dayToAdd.AddDays(1);
            }

            // DayNames index 0 is Sunday, so indexes 1 to 6 are added first and Sunday last,
            // giving a Monday-first header; each name is cut to its first letter and upper-cased.
            this.DayNames = new List<string>(7);
            for (Int32 i = 1; i < 7; i++)
            {
                this.DayNames.Add(
                        System.Globalization.CultureInfo.CurrentCulture
                        .DateTimeFormat.DayNames[i].Substring(0, 1).ToUpper());
            }
            this.DayNames.Add(
                       System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat
                       .DayNames[0].Substring(0, 1).ToUpper());

            this.MonthLabel = System.Globalization.CultureInfo.CurrentCulture
                .DateTimeFormat.MonthNames[CurrentMonth.Month - 1] + " " + CurrentMonth.Year;
        }

        private static void OnDaySelectCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Calendar calendar = (Calendar)sender;
            // The DataContext test filters out sources that are not day cells.
            if ((e.OriginalSource as FrameworkElement).DataContext is ViewState)
            {
                ViewState selectedItem = (ViewState)(e.OriginalSource as FrameworkElement).DataContext;
                // Shift click replaces the selection by a range of at most 14 cells between the
                // anchor and the clicked cell.
                if (calendar.MultiSelectEnabled && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
                {
                    // Both ends are read before Clear. Clearing raises CollectionChanged, whose
                    // handler calls UnselectAll and wipes the IsSelected flags these methods scan.
                    Int32 currentMin = calendar.GetMinimumSelectedIndex();
                    Int32 currentMax = calendar.GetMaximumSelectedIndex();
                    // IndexOf gives the cell's grid position, 0 to 41; ranges are built from
                    // positions, not dates.
                    Int32 selectedIndex = calendar.Items.IndexOf(selectedItem);
                    // With no cell marked, the clicked day is the anchor and the click selects it.
                    if (calendar.GetSelectedDaysCount() == 0)
                    {
                        // Needed because with nothing marked the minimum scan yields 0 and the
                        // maximum 41.
                        currentMin = currentMax = selectedIndex;
                    }
                    // Clear raises one Reset change and each Add below raises another, each with
                    // its own SelectionChanged.
                    calendar.SelectedDates.Clear();

                    // The click is compared with the anchor: the maximum of a backward range,
                    // else the minimum.
                    if ((calendar._selectionDirection == -1 ? currentMax : currentMin) < selectedIndex)
                    {
                        // Turning from a backward range keeps the anchor: range 4..10 anchored at
                        // 10 and a click at 20 make 10 the start and add cells 10 to 20. From
                        // direction 0 the start is the highest marked cell.
                        if (calendar._selectionDirection != 1)
                        {
                            currentMin = currentMax;
                            calendar._selectionDirection = 1;
                        }
                        for (Int32 i = currentMin; i <= selectedIndex; i++)
                        {
                            // Caps the range at 14 cells: start 5 and a click at 30 add cells 5 to
                            // 18, and the loop stops at 19.
                            if (i - currentMin == 14)
                            {
                                break;
                            }
                            calendar.SelectedDates.Add(((ViewState)(calendar.Items[i])).Date);
                        }
                    }
                    else
                    {
                        // Also reached when the click lands on the anchor itself. Turning from
                        // forward keeps the anchor: range 10..15 and a click at 4 set the start to
                        // 10 and add cells 10 down to 4, seven dates in descending order.
                        if (calendar._selectionDirection != -1)
                        {
                            currentMax = currentMin;
                            calendar._selectionDirection = -1;
                        }
                        for (Int32 i = currentMax; i >= selectedIndex; i--)
                        {
                            // Same 14-cell cap, counted downward from the start.
                            if (currentMax - i == 14)
                            {
                                break;
                            }
                            calendar.SelectedDates.Add(((ViewState)(calendar.Items[i])).Date);
                        }
                    }
                }
                else if (calendar.MultiSelectEnabled && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
                {
                    // Ctrl click toggles one day. A new day is added only while fewer than 14
                    // cells are marked; removing is always allowed. Dates in SelectedDates outside
                    // the shown grid are not counted.
                    if (calendar.GetSelectedDaysCount() < 14 || selectedItem.IsSelected)
                    {
                        if (selectedItem.IsSelected)
                        {
                            calendar.SelectedDates.Remove(selectedItem.Date);
                        }
                        else
                        {
                            calendar.SelectedDates.Add(selectedItem.Date);
                        }
                    }
                }
                else
                {
                    // Plain click in multi-select mode raises two changes, and with one date left
                    // the view moves to its month, so clicking a neighbouring month's cell
                    // switches months.
                    if (calendar.MultiSelectEnabled)
                    {
                        calendar.SelectedDates.Clear();
                        calendar.SelectedDates.Add(selectedItem.Date);
                    }
                    else
                    {
                        // Goes through SelectedDateChanged to SyncSelectedDate, which likewise
                        // moves the view to the date's month.
                        calendar.SelectedDate = selectedItem.Date;
                    }
                    // Resetting makes the next Shift click take the current marks as a fresh
                    // anchor.
                    calendar._selectionDirection = 0;
                }
            }
        }

        private static void OnPrevMonthCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The class-handler sender is the Calendar the binding belongs to.
            Calendar calendar = (Calendar)sender;
            OnPrevMonthCommand(calendar);
        }

        private static void OnNextMonthCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Calendar calendar = (Calendar)sender;
            OnNextMonthCommand(calendar);
        }

        /// <summary>
        /// The 42 cells are reused in place, so their count and order stay fixed. IsSelected is
        /// left untouched here, and callers re-mark the selection afterwards.
        /// </summary>
        private static void OnCurrentMonthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Calendar calendar = (Calendar)sender;

            DateTime dayToAdd = DateTimeUtils.GetFirstDayInMonthView(calendar.CurrentMonth);
            foreach (ViewState item in calendar.Items)
            {
                item.Caption = dayToAdd.Day.ToString();
                item.Date = dayToAdd;
                item.IsInCurrentMonth = dayToAdd.Month == calendar.CurrentMonth.Month;
                // Out-of-month cells receive the visibility value, and only here, so a change to
                // VisibilityOutOfMontheDays shows on the next month change; the month's own days
                // are shown again even where the cell was hidden for the previous month.
                item.PanelVisibility = item.IsInCurrentMonth ? Visibility.Visible : calendar.VisibilityOutOfMontheDays;
                item.IsToday = dayToAdd.Date == DateTime.Now.Date;
                dayToAdd = dayToAdd.AddDays(1);
            }

            calendar.MonthLabel = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat
                .MonthNames[calendar.CurrentMonth.Month - 1] + " " + calendar.CurrentMonth.Year;

            RoutedEventArgs args = new RoutedEventArgs(MonthChangedEvent);
            calendar.RaiseEvent(args);
        }

        private static void SelectedDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Calendar calendar = (Calendar)sender;
            // Delegates to SyncSelectedDate, which other code in the assembly can also call.
            calendar.SyncSelectedDate();
        }

        private void OnSelectedDatesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Marks are rebuilt from scratch on every change of any kind, so the flags mirror the
            // collection for the dates the grid shows; dates outside the 42 cells stay in the
            // collection unmarked.
            UnselectAll();
            if (SelectedDates.Count == 1)
            {
                // With exactly one date the view follows it to its month. The month is set before
                // the lookup so GetDayLabel searches the rewritten cells; a cell found earlier
                // would be rewritten to another date.
                if (CurrentMonth.Year != SelectedDates[0].Year || CurrentMonth.Month != SelectedDates[0].Month)
                {
                    CurrentMonth = SelectedDates[0];
                }
                ViewState d = GetDayLabel(SelectedDates[0]);
                if (d != null)
                {
                    d.IsSelected = true;
                }
            }
            else
            {
                // With none or two or more dates the view stays on its month.
                foreach (DateTime dateItem in SelectedDates)
                {
                    ViewState d = GetDayLabel(dateItem);
                    if (d != null)
                    {
                        d.IsSelected = true;
                    }
                }
            }
            RoutedEventArgs args = new RoutedEventArgs(SelectionChangedEvent);
            RaiseEvent(args);
        }

        public DateTime CurrentMonth
        {
            get { return (DateTime)GetValue(CurrentMonthProperty); }
            set { SetValue(CurrentMonthProperty, value); }
        }

        public List<string> DayNames
        {
            get { return (List<string>)GetValue(DayNamesProperty); }
            set { SetValue(DayNamesProperty, value); }
        }

        public string MonthLabel
        {
            get { return (string)GetValue(MonthLabelProperty); }
            set { SetValue(MonthLabelProperty, value); }
        }

        public bool MultiSelectEnabled
        {
            get { return (bool)GetValue(MultiSelectEnabledProperty); }
            set { SetValue(MultiSelectEnabledProperty, value); }
        }

        public bool ButtonsVisible
        {
            get { return (bool)GetValue(ButtonsVisibleProperty); }
            set { SetValue(ButtonsVisibleProperty, value); }
        }

        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public ObservableCollection<DateTime> SelectedDates
        {
            get { return (ObservableCollection<DateTime>)GetValue(SelectedDatesProperty); }
            set { SetValue(SelectedDatesProperty, value); }
        }

        public Visibility VisibilityOutOfMontheDays
        {
            get { return (Visibility)GetValue(VisibilityOutOfMontheDaysProperty); }
            set { SetValue(VisibilityOutOfMontheDaysProperty, value); }
        }

        /// <summary>
        /// A new collection is built on each read, holding the day number of each marked cell in
        /// grid order; edits to it change nothing, and bindings are not told when the selection
        /// changes. Marked cells of neighbouring months add their own day numbers.
        /// </summary>
        public ObservableCollection<Int32> SelectedDays
        {
            get
            {
                ObservableCollection<Int32> intSelectedDays = new ObservableCollection<Int32>();
                foreach (ViewState item in Items)
                {
                    if (item.IsSelected) intSelectedDays.Add(item.Date.Day);
                }
                return intSelectedDays;
            }
        }

        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public Brush DayLabelOutOfCurrentMonthForeground
        {
            get { return (Brush)GetValue(DayLabelOutOfCurrentMonthForegroundProperty); }
            set { SetValue(DayLabelOutOfCurrentMonthForegroundProperty, value); }
        }

        public Brush DayLabelBackground
        {
            get { return (Brush)GetValue(DayLabelBackgroundProperty); }
            set { SetValue(DayLabelBackgroundProperty, value); }
        }

        public Brush DayLabelSelectedBackground
        {
            get { return (Brush)GetValue(DayLabelSelectedBackgroundProperty); }
            set { SetValue(DayLabelSelectedBackgroundProperty, value); }
        }

        public Brush DayLabelSelectedForeground
        {
            get { return (Brush)GetValue(DayLabelSelectedForegroundProperty); }
            set { SetValue(DayLabelSelectedForegroundProperty, value); }
        }

        public Brush DayLabelBorderBrush
        {
            get { return (Brush)GetValue(DayLabelBorderBrushProperty); }
            set { SetValue(DayLabelBorderBrushProperty, value); }
        }

        public Brush CurrentDayLabelBorderBrush
        {
            get { return (Brush)GetValue(CurrentDayLabelBorderBrushProperty); }
            set { SetValue(CurrentDayLabelBorderBrushProperty, value); }
        }

        public event RoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        public event RoutedEventHandler MonthChanged
        {
            add { AddHandler(MonthChangedEvent, value); }
            remove { RemoveHandler(MonthChangedEvent, value); }
        }

        /// <summary>
        /// Counts marked cells, not entries of SelectedDates.
        /// </summary>
        private Int32 GetSelectedDaysCount()
        {
            Int32 retValue = 0;
            foreach (ViewState item in Items)
            {
                if (item.IsSelected)
                {
                    retValue++;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Returns 0 both when nothing is marked and when the first cell is, so callers check the
        /// count to tell them apart.
        /// </summary>
        private Int32 GetMinimumSelectedIndex()
        {
            for (Int32 i = 0; i < Items.Count; i++)
            {
                if (((ViewState)Items[i]).IsSelected)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 41 when nothing is marked, the same as a mark on the last cell.
        /// </summary>
        private Int32 GetMaximumSelectedIndex()
        {
            for (Int32 i = Items.Count - 1; i >= 0; i--)
            {
                if (((ViewState)Items[i]).IsSelected)
                {
                    return i;
                }
            }
            return Items.Count - 1;
        }

        /// <summary>
        /// Grid dates are consecutive, so at most one cell matches on the date part; null means the
        /// date lies outside the 42 shown days.
        /// </summary>
        private ViewState GetDayLabel(DateTime value)
        {
            foreach (ViewState item in Items)
            {
                if (item.Date.Date == value.Date)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears flags only; SelectedDates and SelectedDate keep their values and no event is
        /// raised.
        /// </summary>
        public void UnselectAll()
        {
            foreach (ViewState item in Items)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// Adds marks by day number alone, so SelectDay(1) also marks the first of the next month
        /// when it sits in the trailing cells. It does not touch SelectedDates and raises nothing,
        /// and the next selection change wipes these marks.
        /// </summary>
        public void SelectDay(int value)
        {
            foreach (ViewState item in Items)
            {
                if (item.Date.Day == value)
                    item.IsSelected = true;
            }
        }

        /// <summary>
        /// The template must supply both polygons; their MouseDown steps the month the same way as
        /// the commands. Each template application subscribes the new polygons again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Polygon buttonPolygonLeft = (Polygon)Template.FindName("PART_PolygonLeft", this);
            buttonPolygonLeft.MouseDown += new MouseButtonEventHandler(PrevMonth);

            Polygon buttonPolygonRight = (Polygon)Template.FindName("PART_PolygonRight", this);
            buttonPolygonRight.MouseDown += new MouseButtonEventHandler(NextMonth);
        }

        private void PrevMonth(object sender, MouseButtonEventArgs e)
        {
            OnPrevMonthCommand(this);
        }

        private void NextMonth(object sender, MouseButtonEventArgs e)
        {
            OnNextMonthCommand(this);
        }

        private static void OnPrevMonthCommand(Calendar sender)
        {
            // AddMonths keeps the day number when it can and clamps it otherwise, so a 31st moves
            // to the last day of a 30-day month. Setting CurrentMonth first rewrites the cells, so
            // the marking below searches the new month.
            sender.CurrentMonth = sender.CurrentMonth.AddMonths(-1);

            if (sender.MultiSelectEnabled)
            {
                // The flags are cleared first, because with no selected dates no change re-marks
                // the grid. Each indexer assignment raises a Replace change, so the grid is
                // re-marked and SelectionChanged is raised once per date.
                sender.UnselectAll();
                for (Int32 i = 0; i < sender.SelectedDates.Count; i++)
                {
                    // Each date shifts with the view and is clamped the same way.
                    sender.SelectedDates[i] = sender.SelectedDates[i].AddMonths(-1);
                }
            }
            else
            {
                // SelectedDate itself is not moved; its day stays marked only while it is among
                // the 42 new cells, and SelectionChanged is not raised.
                sender.UnselectAll();
                ViewState d = sender.GetDayLabel(sender.SelectedDate);
                if (d != null)
                {
                    d.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Mirrors OnPrevMonthCommand one month forward.
        /// </summary>
        private static void OnNextMonthCommand(Calendar sender)
        {
            sender.CurrentMonth = sender.CurrentMonth.AddMonths(+1);

            if (sender.MultiSelectEnabled)
            {
                sender.UnselectAll();
                for (Int32 i = 0; i < sender.SelectedDates.Count; i++)
                {
                    sender.SelectedDates[i] = sender.SelectedDates[i].AddMonths(+1);
                }
            }
            else
            {
                sender.UnselectAll();
                ViewState d = sender.GetDayLabel(sender.SelectedDate);
                if (d != null)
                {
                    d.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Drives the grid from SelectedDate: moves the view to its month when year or month
        /// differ, marks its cell alone, wiping marks set from SelectedDates, and raises
        /// SelectionChanged. The month changes before the lookup for the same reason as in
        /// OnSelectedDatesChanged.
        /// </summary>
        internal void SyncSelectedDate()
        {
            if (CurrentMonth.Year != SelectedDate.Year || CurrentMonth.Month != SelectedDate.Month)
            {
                CurrentMonth = SelectedDate;
            }
            UnselectAll();
            ViewState d = GetDayLabel(SelectedDate);
            if (d != null)
            {
                d.IsSelected = true;
            }
            RoutedEventArgs args = new RoutedEventArgs(SelectionChangedEvent);
            RaiseEvent(args);
        }
    }
}
