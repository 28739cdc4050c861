/*
 * Holds the bindable state of one dated entry as dependency properties: caption, date, selection,
 * today and current-month flags, and a panel visibility. The properties are registered under names
 * read from a string table, and PropertyPath fields built from the property fields let templates
 * bind to them.
 */
using System;
using System.Windows;

namespace Presentation.State
{
    // ReSharper disable once InconsistentNaming
// ReSharper disable once CheckNamespace
internal class ViewState : DependencyObject {
    #region Constructor

    public ViewState() {
    }

    #endregion Constructor
#region DependencyProperties

    /// <summary>
    /// Caption starts as an empty string rather than null, so text bound to it shows nothing until
    /// it is set.
    /// </summary>
    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3924), typeof (string), typeof (ViewState),
        new UIPropertyMetadata(string.Empty));

    public string Caption {
        get { return (string) GetValue(CaptionProperty); }
        set { SetValue(CaptionProperty, value); }
    }

    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3938), typeof (bool), typeof (ViewState),
        new UIPropertyMetadata(false));

    public bool IsSelected {
        get { return (bool) GetValue(IsSelectedProperty); }
        set { SetValue(IsSelectedProperty, value); }
    }

    public static readonly DependencyProperty IsTodayProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3962), typeof (bool), typeof (ViewState),
        new UIPropertyMetadata(false));

    public bool IsToday {
        get { return (bool) GetValue(IsTodayProperty); }
        set { SetValue(IsTodayProperty, value); }
    }

    /// <summary>
    /// This flag defaults to true, unlike IsSelected and IsToday, so an entry counts as in the
    /// current month until told otherwise.
    /// </summary>
    public static readonly DependencyProperty IsInCurrentMonthProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3984), typeof (bool), typeof (ViewState),
        new UIPropertyMetadata(true));

    public bool IsInCurrentMonth {
        get { return (bool) GetValue(IsInCurrentMonthProperty); }
        set { SetValue(IsInCurrentMonthProperty, value); }
    }

    /// <summary>
    /// The default is read from DateTime.Now once, when the type's static fields initialize. Every
    /// instance that never sets Date shares that same moment, not its own creation time.
    /// </summary>
    public static readonly DependencyProperty DateProperty = DependencyProperty.Register(StringResources.StringTable.GetString(4020), typeof (DateTime), typeof (ViewState),
        new UIPropertyMetadata(DateTime.Now));

    public DateTime Date {
        get { return (DateTime) GetValue(DateProperty); }
        set { SetValue(DateProperty, value); }
    }

    /// <summary>
    /// Defaults to Visible, so the panel shows unless a caller sets another Visibility value.
    /// </summary>
    public static readonly DependencyProperty PanelVisibilityProperty = DependencyProperty.Register(StringResources.StringTable.GetString(4038), typeof (Visibility), typeof (ViewState),
        new UIPropertyMetadata(Visibility.Visible));

    public Visibility PanelVisibility {
        get { return (Visibility) GetValue(PanelVisibilityProperty); }
        set { SetValue(PanelVisibilityProperty, value); }
    }
#endregion DependencyProperties
#region BindingPaths

    // The registered property names are hidden, so a binding by name finds no dependency property
    // and gets no change notice; templates bind through these paths to the fields themselves.
    public static readonly PropertyPath CaptionPath = new PropertyPath(CaptionProperty);
    public static readonly PropertyPath IsSelectedPath = new PropertyPath(IsSelectedProperty);
    public static readonly PropertyPath IsTodayPath = new PropertyPath(IsTodayProperty);
    public static readonly PropertyPath IsInCurrentMonthPath = new PropertyPath(IsInCurrentMonthProperty);
    public static readonly PropertyPath PanelVisibilityPath = new PropertyPath(PanelVisibilityProperty);
#endregion BindingPaths
}}
