/*
 * Shows CountMonth consecutive months as a grid of Calendar children inside the template's
 * UniformGrid, starting at CurrentMonth. OnApplyTemplate finds the grid and Init builds the
 * children, and changing CountMonth rebuilds them. Changing CurrentMonth, directly or through the
 * previous and next commands, moves each child to its offset month. Day selections are kept per
 * month in a dictionary so they survive paging: before the children move, each child's selected
 * days are saved under its month, and afterwards any saved days for the new months are selected
 * again. Nothing is built until the template part exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VELDATIX.Controls.Common;
using System.ComponentModel;

namespace VELDATIX.Controls
{
    /// <summary>
    /// Calendar with several mouths
    /// </summary>
    [LicenseProvider(typeof(VELDATIXLicenseProvider))]
    public class MultiMouthCalendar : ItemsControl
    {
        /// <summary>
        /// Contains selected dates when navigating between mouths
        /// </summary>
        Dictionary<DateTime, ObservableCollection<int>> selectedDays = new Dictionary<DateTime, ObservableCollection<int>>();

        /// <summary>
        /// Command to previous mouths
        /// </summary>
        public static RoutedCommand PrevMonthCommand;

        /// <summary>
        /// Command to next mouths
        /// </summary>
        public static RoutedCommand NextMonthCommand;

        /// <summary>
        /// DependencyProperty of CountMonth
        /// </summary>
        public static readonly DependencyProperty CountMonthProperty;

        /// <summary>
        /// DependencyProperty of CurrentMonth
        /// </summary>
        public static readonly DependencyProperty CurrentMonthProperty;

        /// <summary>
        /// Runs once for the type, so the commands, properties, default style and class bindings
        /// are shared by every instance; it also sets the static ColorScheme.Scheme when this type
        /// is first used.
        /// </summary>
        static MultiMouthCalendar()
        {
            #region Commands
            PrevMonthCommand = new RoutedCommand("PrevMonth", typeof(MultiMouthCalendar));
            NextMonthCommand = new RoutedCommand("NextMonth", typeof(MultiMouthCalendar));
            #endregion

            #region DependencyPropertys
            // CountMonth has no default in its metadata, so it starts at 0 and the grid stays
            // empty until a count is set.
            CountMonthProperty = DependencyProperty.Register("CountMonth", typeof(int), typeof(MultiMouthCalendar), new PropertyMetadata(new PropertyChangedCallback(OnCountMonthChanged)));
            // The default is today's date, taken once when the type is initialised rather than per
            // instance.
            CurrentMonthProperty = DependencyProperty.Register("CurrentMonth", typeof(DateTime), typeof(MultiMouthCalendar), new UIPropertyMetadata(DateTime.Now.Date, new PropertyChangedCallback(OnCurrentMonthChanged)));
            #endregion

            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiMouthCalendar), new FrameworkPropertyMetadata(typeof(MultiMouthCalendar)));
            VELDATIX.Shared.ColorSchemes.ColorScheme.Scheme = VELDATIX.Shared.ColorSchemes.Scheme.Rosa2000;
            #region CommandBinding
            // Class bindings make every instance handle both commands, so a template button bound
            // to them pages the control it sits in; each handler only changes CurrentMonth and
            // leaves the rest to OnCurrentMonthChanged.
            CommandManager.RegisterClassCommandBinding(typeof(MultiMouthCalendar), new CommandBinding(PrevMonthCommand, new ExecutedRoutedEventHandler(OnPrevMonth)));
            CommandManager.RegisterClassCommandBinding(typeof(MultiMouthCalendar), new CommandBinding(NextMonthCommand, new ExecutedRoutedEventHandler(OnNextMonth)));            
            #endregion
        }

        /// <summary>
        /// Container
        /// </summary>
        UniformGrid UGrid = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiMouthCalendar()
        {
            // LicenseManager reads the LicenseProvider attribute and calls
            // VELDATIXLicenseProvider.GetLicense; a refused check throws, so no calendar is built.
            LicenseManager.Validate(this.GetType());
        }

        /// <summary>
        /// Called before the Template's visual tree is generated
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template lacks this part, FindName yields null and Init does nothing; a part
            // of another type makes the cast throw.
            UGrid = (UniformGrid)this.Template.FindName("PART_CLNDR_CLNDRS", this);
            // Init drops CountMonth changes made before the template was applied, so the grid is
            // filled here.
            Init(CountMonth);
        }


        /// <summary>
        /// Command to previous mouths
        /// </summary>
        private static void OnPrevMonth(object sender, ExecutedRoutedEventArgs e)
        {
            MultiMouthCalendar m = (MultiMouthCalendar)sender;
            // Setting the property raises OnCurrentMonthChanged, which shifts every child by one
            // month and carries the selections.
            m.CurrentMonth = m.CurrentMonth.AddMonths(-1);
        }

        /// <summary>
        /// Command to next mouths
        /// </summary>
        private static void OnNextMonth(object sender, ExecutedRoutedEventArgs e)
        {
            MultiMouthCalendar m = (MultiMouthCalendar)sender;
            m.CurrentMonth = m.CurrentMonth.AddMonths(1);
        }

        /// <summary>
        /// Called when CountMonth changed
        /// </summary>
        private static void OnCountMonthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MultiMouthCalendar m = (MultiMouthCalendar)sender;
            m.Init((int)e.NewValue);
        }

        /// <summary>
        /// Called then CurrentMonth changed
        /// </summary>
        private static void OnCurrentMonthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            MultiMouthCalendar m = (MultiMouthCalendar)sender;
            // Before the template is applied there are no children to move; the new value is still
            // stored and Init uses it later.
            if (m.UGrid == null) return;
            for (int i = 0; i < m.UGrid.Children.Count; i++)
            {
                Calendar c = m.UGrid.Children[i] as Calendar;
                // Only months with at least one selected day are saved, and a saved entry for the
                // same month is replaced.
                if (c.SelectedDays.Count > 0)
                {
                    // Saved days are keyed by the first of the month, because paging clamps the
                    // day: 31 January pages to 28 February and back to 28 January.
                    DateTime month = new DateTime(c.CurrentMonth.Year, c.CurrentMonth.Month, 1);
                    if (m.selectedDays.ContainsKey(month)) m.selectedDays.Remove(month);
                    m.selectedDays.Add(month, c.SelectedDays);
                }               
                // The child is cleared before it moves, so its selected days are not carried onto
                // the new month's day numbers; child i then shows CurrentMonth plus i months, e.g.
                // three children with CurrentMonth in May show May, June and July.
                c.UnselectAll();
                c.CurrentMonth = m.CurrentMonth.AddMonths(i);
            }
            // Restoring is a second pass because, when paging forward, child i takes the month
            // child i+1 had; in a single pass that month would be looked up before child i+1 had
            // saved it.
            for (int i = 0; i < m.UGrid.Children.Count; i++)
            {
                Calendar c = m.UGrid.Children[i] as Calendar;                
                DateTime month = new DateTime(c.CurrentMonth.Year, c.CurrentMonth.Month, 1);
                if (m.selectedDays.ContainsKey(month))
                {
                    // The stored values are day numbers within the month, so they are selected
                    // again on whichever child now shows that month.
                    foreach (int day in m.selectedDays[month])
                        c.SelectDay(day);
                }
            }
        }

        /// <summary>
        /// Initial calendars
        /// </summary>
        private void Init(int count)
        {
            if (UGrid == null) return;
            UGrid.Children.Clear();
            // Up to four calendars per row: 6 gives Columns 4 and Rows ceil(6/4) = 2, 3 gives one
            // row of 3, and 0 gives an empty grid.
            UGrid.Columns = count > 4 ? 4 : count;
            UGrid.Rows = (int)Math.Ceiling((double)count / 4);
            for (int i = 0; i < count; i++)
            {
                Calendar c = new Calendar();
                c.ButtonsVisible = false;
                c.UnselectAll();
                c.VisibilityOutOfMontheDays = Visibility.Collapsed;
                if (i == 0)
                {
                    c.CurrentMonth = CurrentMonth.AddMonths(-1);
                    c.CurrentMonth = CurrentMonth;
                }
                else
                    c.CurrentMonth = CurrentMonth.AddMonths(i);
                UGrid.Children.Add(c);
            }
        }


        /// <summary>
        /// Count of mouthes
        /// </summary>
        public int CountMonth
        {
            get { return (int)GetValue(CountMonthProperty); }
            set { SetValue(CountMonthProperty, value); }
        }

        /// <summary>
        /// Start mouth
        /// </summary>
        public DateTime CurrentMonth
        {
            get { return (DateTime)GetValue(CurrentMonthProperty); }
            set { SetValue(CurrentMonthProperty, value); }
        }

    }
}
