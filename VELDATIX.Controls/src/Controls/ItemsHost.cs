/*
 * Splits its PaneItem children between the main item list, a tray of header-less items and a
 * hidden overflow list, moving them as the splitter is dragged, the control is resized or the two
 * routed commands run. Show moves the last main item onto the end of the tray or takes it back,
 * and rebuilds ItemsSource. DoVisibleButtonOp moves the front tray item to the front of the hidden
 * list or back again. The private _TrayElementList and _HiddenElementList hold the working order,
 * while the TrayElementList (a reversed copy) and HiddenElementList properties are republished
 * after each change for the template. Size and drag handling use the tray part and hidden-buttons
 * menu found in OnApplyTemplate, which also builds one checkable menu entry per item to collapse
 * or show it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Microsoft.Windows.Design;
using System.ComponentModel;
using VELDATIX.Controls.Common;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace VELDATIX.Controls
{
    /// <summary>
    /// LicenseManager.Validate in the constructor consults the provider named here, so construction
    /// can throw when that provider rejects the type.
    /// </summary>
    [LicenseProvider(typeof(VELDATIXLicenseProvider))]
    [ToolboxBrowsable(false)]
    public class ItemsHost : ItemsControl
    {
        public static RoutedCommand ShowMoreButtonsCommand = null;
        public static RoutedCommand ShowFewerButtonsCommand = null;
        private const string PART_TrayItemsControlName  = "Tray";
        private const string PART_MoveSplitterThumbName = "Splitter";
        private const string PART_AddOrRemoveButtonsMenuItemName = "PART_AddOrRemoveButtonsMenuItem";
        private const string PART_HiddenButtonsMenuItemName = "HiddenButtons";

        static ItemsHost()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemsHost), new FrameworkPropertyMetadata(typeof(ItemsHost)));
            ItemsHost.ShowMoreButtonsCommand = new RoutedCommand("ShowMoreButtonsCommand", typeof(ItemsHost));
            ItemsHost.ShowFewerButtonsCommand = new RoutedCommand("ShowFewerButtonsCommand", typeof(ItemsHost));

            // Class-level bindings make every ItemsHost handle both commands, with sender being
            // the instance whose binding ran.
            CommandManager.RegisterClassCommandBinding(typeof(ItemsHost), new CommandBinding(ItemsHost.ShowMoreButtonsCommand, new ExecutedRoutedEventHandler(ShowMoreButtonsCommandHandler)));
            CommandManager.RegisterClassCommandBinding(typeof(ItemsHost), new CommandBinding(ItemsHost.ShowFewerButtonsCommand, new ExecutedRoutedEventHandler(ShowFewerButtonsCommandHandler)));
        }

        private static void ShowMoreButtonsCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            (sender as ItemsHost).Show(ShowMode.More);
        }

        private static void ShowFewerButtonsCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            (sender as ItemsHost).Show(ShowMode.Fewer);
        }

        public ItemsHost()
        {
            LicenseManager.Validate(this.GetType());

            this.SizeChanged += new SizeChangedEventHandler(ItemsHost_SizeChanged);
        }

        public ObservableCollection<UIElement> HiddenElementList
        {
            get { return (ObservableCollection<UIElement>)GetValue(HiddenElementListProperty); }
            set { SetValue(HiddenElementListProperty, value); }
        }

        public ObservableCollection<UIElement> TrayElementList
        {
            get { return (ObservableCollection<UIElement>)GetValue(TrayElementListProperty); }
            set { SetValue(TrayElementListProperty, value); }
        }

        /// <summary>
        /// Working collections; every move changes these first and then republishes them through
        /// the dependency properties.
        /// </summary>
        ObservableCollection<UIElement> _HiddenElementList = new ObservableCollection<UIElement>();
        ObservableCollection<UIElement> _TrayElementList = new ObservableCollection<UIElement>();

        /// <summary>
        /// The default collection in the metadata is a single instance shared by all ItemsHost
        /// objects until a setter assigns another one.
        /// </summary>
        private static readonly DependencyProperty HiddenElementListProperty =
            DependencyProperty.Register("HiddenElementList", typeof(ObservableCollection<UIElement>), typeof(ItemsHost),
            new PropertyMetadata(new ObservableCollection<UIElement>()));

        private static readonly DependencyProperty TrayElementListProperty =
            DependencyProperty.Register("TrayElementList", typeof(ObservableCollection<UIElement>), typeof(ItemsHost),
            new PropertyMetadata(new ObservableCollection<UIElement>()));

        Thumb _MoveSplitterThumb = null;

        ItemsControl _TrayItemsControl = null;

        MenuItem _AddOrRemoveButtonsMenuItem = null;
        MenuItem _HiddenButtonsMenuItem = null;

        MenuItem _ShowMoreButtonsMenuItem = null;
        MenuItem _ShowFewerButtonsMenuItem = null;

        /// <summary>
        /// Each item is assumed to be 36 pixels wide, so item count times this estimates the width
        /// used.
        /// </summary>
        private const int FAKE_BUTTONWIDTH = 36;

        const double THUMB_CHANGE_DIVIDER = 20;
        /// <summary>
        /// Minimum vertical drag distance a DragDelta needs before it moves an item; reset after
        /// each one that acts.
        /// </summary>
        double _ThumbChangeDivider = THUMB_CHANGE_DIVIDER;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _TrayItemsControl = Template.FindName(PART_TrayItemsControlName, this) as ItemsControl;
            _MoveSplitterThumb = Template.FindName(PART_MoveSplitterThumbName, this) as Thumb;

            if (_MoveSplitterThumb != null)
                _MoveSplitterThumb.DragDelta += new DragDeltaEventHandler(_MoveSplitterThumb_DragDelta);

            _AddOrRemoveButtonsMenuItem = Template.FindName(PART_AddOrRemoveButtonsMenuItemName, this) as MenuItem;
            if (_AddOrRemoveButtonsMenuItem != null)
                FillAddOrRemoveButtonsMenuItems();

            _HiddenButtonsMenuItem = Template.FindName(PART_HiddenButtonsMenuItemName, this) as MenuItem;

            _ShowMoreButtonsMenuItem = this.GetTemplateChild("_ShowMoreButtonsMenuItem") as MenuItem;
            _ShowFewerButtonsMenuItem = this.GetTemplateChild("_ShowFewerButtonsMenuItem") as MenuItem;

            if (_ShowMoreButtonsMenuItem != null)
                _ShowMoreButtonsMenuItem.Icon = new Image() { Source = BitmapFrame.Create(new Uri("pack://application:,,,/VELDATIX.Controls;component/Themes/Images/ExpandDropDown_8x.png", UriKind.Absolute)) };
            if (_ShowFewerButtonsMenuItem != null)
                _ShowFewerButtonsMenuItem.Icon = new Image() { Source = BitmapFrame.Create(new Uri("pack://application:,,,/VELDATIX.Controls;component/Themes/Images/CollapseDropDown_8x.png", UriKind.Absolute)) };

            SetMoreLessMenuEnabled();
        }

        void _MoveSplitterThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Only vertical movement counts: dragging down (positive change) gives Fewer, dragging
            // up gives More.
            double changeValue = Math.Abs(e.VerticalChange );

            //-----------------------------------
            //ignore evaluation every x drag moves
            if (_ThumbChangeDivider > changeValue)
                return;

            this.Show(e.VerticalChange > 0 ? ShowMode.Fewer : ShowMode.More);

            //even if we've not extruded anything - set drag divider avail based on visible _TrayItemsControl (which could be overridden via Show() call)
            if ( _TrayItemsControl.ActualWidth == 0 )
                DoVisibleButtonOp(ShowMode.Fewer);

            // Worked example: a change of 30 raises the threshold to 30, so the next drag must
            // move at least 30; a change of 60 (50 or more) sets it back to 20.
            _ThumbChangeDivider =
                (changeValue >= 50 ? THUMB_CHANGE_DIVIDER : (changeValue < THUMB_CHANGE_DIVIDER ? THUMB_CHANGE_DIVIDER : changeValue));
        }

        void ItemsHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Worked example: a tray 100 wide with 3 items leaves (100+36)-108 = 28 spare and asks
            // for More; with 5 items it is 136-180 = -44 and asks for Fewer.
            double spareWidth = (_TrayItemsControl.ActualWidth + FAKE_BUTTONWIDTH) - (_TrayItemsControl.Items.Count * FAKE_BUTTONWIDTH);

            //downsizing but we've still got space, don't bother - could possible cause an infinite loop if we do bother
            if ((e.NewSize.Width < e.PreviousSize.Width) && spareWidth > 0)
                return;

            DoVisibleButtonOp(spareWidth < 0 ? ShowMode.Fewer : ShowMode.More);

            //if we're upsizing, then fill extrusion so not less than ActualWidth
            if ( e.PreviousSize.Width < e.NewSize.Width)
                TransferButtonsUpSizeExtent();
        }

        void TransferButtonsUpSizeExtent()
        {
            // Each pass moves one element out of the hidden list, so the loop ends at the latest
            // when that list empties; with ActualWidth 200 it stops once the tray holds 6 items
            // (216).
            if (_HiddenElementList.Count > 0)
                while ((_TrayItemsControl.Items.Count * FAKE_BUTTONWIDTH) < this.ActualWidth)
                {
                    DoVisibleButtonOp(ShowMode.More);
                    if (_HiddenElementList.Count == 0)
                        return;
                }
        }

        void DoVisibleButtonOp(ShowMode mode)
        {
            // Both directions take index 0 of one list and insert at index 0 of the other, so the
            // front of the tray and the front of the hidden list trade items.
            if ( mode == ShowMode.Fewer  && _TrayElementList.Count > 0)
            {
                _HiddenElementList.Insert(0, _TrayElementList[0]);
                _TrayElementList.RemoveAt(0);
            }
            else if (mode == ShowMode.More && _HiddenElementList.Count > 0)
            {
                _TrayElementList.Insert(0, _HiddenElementList[0]);
                _HiddenElementList.RemoveAt(0);
            }

            // A new reversed instance is assigned each time, so the property value changes and the
            // last element of _TrayElementList shows first.
            TrayElementList = ReversedCollection(_TrayElementList);


            SortHiddenButtonsMenuItem();
        }

        private void FillAddOrRemoveButtonsMenuItems()
        {
            // Every entry must be a PaneItem or the cast throws; the menu lists only the items
            // present when the template is applied.
            foreach (PaneItem pi in Items)
            {
                MenuItem mi = new MenuItem();
                mi.IsCheckable = true;
                mi.IsChecked = true;
                mi.Header = pi.Header;
                mi.Click += new RoutedEventHandler(_ButtonState_Click);
                _AddOrRemoveButtonsMenuItem.Items.Add(mi);
            }
        }

        void SortHiddenButtonsMenuItem()
        {
            // Rebuilt from scratch after every move so the menu matches the hidden list's current
            // order.
            _HiddenButtonsMenuItem.Items.Clear();

            foreach (PaneItem pi in _HiddenElementList)
            {
                MenuItem mi = new MenuItem();
                mi.IsCheckable = false;
                mi.Header = pi.Header;

                mi.Click += new RoutedEventHandler(HiddenButtonsMenuItemClickHandler);

                mi.Icon = new Image() { Source = pi.ImageSource, MaxHeight = 17, MaxWidth = 17 };

                _HiddenButtonsMenuItem.Items.Add(mi);
            }

            // From here on the published HiddenElementList and _HiddenElementList are the same
            // instance.
            HiddenElementList = _HiddenElementList;
        }

        void SelectMenuItem(MenuItem mi)
        {
            PaneItem pi;
            // Clears IsSelected on every PaneItem in all three collections and sets it where the
            // header matches; the == on object compares references, which match because the menu
            // headers were copied from the PaneItem headers.
            foreach (object o in this.Items)
            {
                pi = (PaneItem)o;
                SelectMenuItemInner(mi, pi);
            }

            foreach (UIElement o in TrayElementList)
            {
                pi = (PaneItem)o;
                SelectMenuItemInner(mi, pi);
            }

            foreach (UIElement o in HiddenElementList)
            {
                pi = (PaneItem)o;
                SelectMenuItemInner(mi, pi);
            }
        }

        void SelectMenuItemInner(MenuItem mi, PaneItem pi)
        {
            pi.IsSelected = false;
            if (pi.Header == mi.Header)
                pi.IsSelected = true;
        }

        void _ButtonState_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            PaneItem pi;
            foreach (object o in this.Items)
            {
                pi = (PaneItem)o;
                // Stops at the first PaneItem whose header matches, so only one item changes per
                // click.
                if (ShowAndHide(mi, pi))
                    return;
            }

            foreach (UIElement o in _TrayElementList)
            {
                pi = (PaneItem)o;
                if (ShowAndHide(mi, pi))
                    return;
            }

            foreach (UIElement o in _HiddenElementList)
            {
                pi = (PaneItem)o;
                if (ShowAndHide(mi, pi))
                    return;
            }
        }

        private bool ShowAndHide(MenuItem mi, PaneItem pi)
        {
            if (pi.Header == mi.Header)
            {
                // Reads IsChecked after the checkable menu item has toggled it on click, so
                // unchecking collapses the item.
                pi.Visibility = mi.IsChecked ? Visibility.Visible : Visibility.Collapsed;

                //re-apply Icon image so that it's not disabled
                if (!mi.IsChecked && pi.ImageSource != null)
                    mi.Icon = new Image() { Source = pi.ImageSource, MaxHeight = mi.ActualHeight, MaxWidth = mi.ActualHeight };

                // Collapsing or showing an item changes the space used, so the tray is refilled
                // from the hidden list where room allows.
                TransferButtonsUpSizeExtent();

                SetMoreLessMenuEnabled();

                return true;
            }
            else
                return false;
        }

        void HiddenButtonsMenuItemClickHandler(object sender, RoutedEventArgs e)
        {
            SelectMenuItem(sender as MenuItem);
        }

        void SetMoreLessMenuEnabled()
        {
            if (_ShowMoreButtonsMenuItem != null)
                _ShowMoreButtonsMenuItem.IsEnabled = _TrayElementList.Count > 0;

            if (_ShowFewerButtonsMenuItem != null)
            {
                bool visible = false;
                // Fewer stays enabled while any main item is not Collapsed; More is enabled only
                // while the tray holds something.
                if (Items.Count > 0)
                {
                    for (int ii = 0; ii < Items.Count; ii++)
                    {
                        if ((Items[ii] as UIElement).Visibility != Visibility.Collapsed)
                        {
                            visible = true;
                            break;
                        }
                    }
                }
                _ShowFewerButtonsMenuItem.IsEnabled = visible;
            }
        }

        ObservableCollection<UIElement> ReversedCollection(ObservableCollection<UIElement> oCollection)
        {
            ObservableCollection<UIElement> bc = new ObservableCollection<UIElement>();

            for (int i = oCollection.Count - 1; i >= 0; i--)
                bc.Add(oCollection[i]);

            return bc;
        }

        public void Show(ShowMode mode)
        {
            // Copies the current items so the new list can be changed and then set as ItemsSource
            // in one assignment.
            ObservableCollection<UIElement> updatedPaneItems = new ObservableCollection<UIElement>();

            foreach (UIElement o in Items)
                updatedPaneItems.Add(o);

            PaneItem movedPaneItem = null;

            // An empty tray is refilled from the hidden list first, giving More something to bring
            // back.
            if (_TrayElementList.Count == 0 && _HiddenElementList.Count > 0)
                DoVisibleButtonOp(ShowMode.More);
            

            if (mode == ShowMode.More && _TrayElementList.Count > 0)
            {
                // Worked example: main A,B,C; Fewer gives main A,B and tray [C]; Fewer again gives
                // main A and tray [C,B], published as B,C; More then takes B back, leaving main
                // A,B and tray [C].
                movedPaneItem = (PaneItem)_TrayElementList[_TrayElementList.Count - 1];
                movedPaneItem.HeaderVisible = Visibility.Visible;
                updatedPaneItems.Add(movedPaneItem);
                _TrayElementList.RemoveAt(_TrayElementList.Count - 1);
                // The tray lets go of the element before the main list takes it.
                TrayElementList = ReversedCollection(_TrayElementList);
            }
            else if (mode == ShowMode.Fewer && updatedPaneItems.Count > 0)
            {
                // The moved item's header is collapsed while it sits in the tray.
                movedPaneItem = (PaneItem)updatedPaneItems[updatedPaneItems.Count - 1];
                movedPaneItem.HeaderVisible = Visibility.Collapsed;
                _TrayElementList.Add(movedPaneItem);
                updatedPaneItems.RemoveAt(updatedPaneItems.Count - 1);
            }

            ItemsSource = updatedPaneItems;
            // The tray shows the element that Fewer moved there, now that the main list has let go
            // of it.
            TrayElementList = ReversedCollection(_TrayElementList);

            SetMoreLessMenuEnabled();
        }
    }
}
