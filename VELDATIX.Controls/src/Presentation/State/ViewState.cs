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

    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3924), typeof (string), typeof (ViewState),
        new UIPropertyMetadata(string.Empty));

    public string Caption {
        get { return (string) GetValue(CaptionProperty); }
        set { SetValue(CaptionProperty, value); }
    }

    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3938), typeof (bool), typeof (ViewState),
        new UIPropertyMetadata(false));

    public bool IsExpanded {
        get { return (bool) GetValue(IsExpandedProperty); }
        set { SetValue(IsExpandedProperty, value); }
    }

    public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3962), typeof (bool), typeof (ViewState),
        new UIPropertyMetadata(false));

    public bool IsActive {
        get { return (bool) GetValue(IsActiveProperty); }
        set { SetValue(IsActiveProperty, value); }
    }

    public static readonly DependencyProperty IsReadyProperty = DependencyProperty.Register(StringResources.StringTable.GetString(3984), typeof (bool), typeof (ViewState),
        new UIPropertyMetadata(true));

    public bool IsReady {
        get { return (bool) GetValue(IsReadyProperty); }
        set { SetValue(IsReadyProperty, value); }
    }

    public static readonly DependencyProperty LastUpdatedProperty = DependencyProperty.Register(StringResources.StringTable.GetString(4020), typeof (DateTime), typeof (ViewState),
        new UIPropertyMetadata(DateTime.Now));

    public DateTime LastUpdated {
        get { return (DateTime) GetValue(LastUpdatedProperty); }
        set { SetValue(LastUpdatedProperty, value); }
    }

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
    public static readonly PropertyPath IsExpandedPath = new PropertyPath(IsExpandedProperty);
    public static readonly PropertyPath IsActivePath = new PropertyPath(IsActiveProperty);
    public static readonly PropertyPath IsReadyPath = new PropertyPath(IsReadyProperty);
    public static readonly PropertyPath PanelVisibilityPath = new PropertyPath(PanelVisibilityProperty);
#endregion BindingPaths
}}
