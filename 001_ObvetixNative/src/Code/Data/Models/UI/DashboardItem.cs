/*
 * Dashboard tab entry that holds the tab's view models, label, icon and change command. Only
 * HasNotificationDot and SelectionOpacity raise change notifications; the auto-properties do not.
 * IsSelected is derived from the opacity, so it is updated whenever SelectionOpacity changes.
 */
using Obvetix.Native.Core;
using Microsoft.Maui.Platform;
using Obvetix.Native.Core.Utilities;
using System.Windows.Input;
using Suzy.SDK.Models;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Data.Models.UI;

public class DashboardItem : PropertyClass
{
    public DashboardItemKind Kind { get; set; }
    public DashboardViewModel DashboardViewModel { get; set; }
    public RedeemViewModel RedeemViewModel { get; set; }
    public SettingsDashboardViewModel SettingsDashboardViewModel { get; set; }
    public GameboardViewModel GameboardViewModel { get; set; }
    public DashboardEmptyStateViewModel EmptyStateViewModel { get; set; }
    public ToDoViewModel ToDoViewModel { get; set; }

    public string TabName { get; set; }
    public int TabNumber { get; set; }
    public bool IsEnabled { get; set; }
    public string FontIcon { get; set; }
    public string AutomationID { get; set; }
    public ICommand ChangeTabCommand { get; set; }

    private bool _hasNotificationDot;
    public bool HasNotificationDot
    {
        get
        {
            return _hasNotificationDot;
        }
        set
        {
            SetProperty(ref _hasNotificationDot, value);
        }
    }

    private double _selectionOpacity;
    public double SelectionOpacity
    {
        get
        {
            return _selectionOpacity;
        }
        set
        {
            // IsSelected is notified only when the opacity really changes. For example, going from
            // 0 to 0.5 raises it and makes IsSelected true.
            if (SetProperty(ref _selectionOpacity, value))
            {
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }

    public bool IsSelected
    {
        get
        {
            // Any opacity above zero counts as selected, so fading a tab in marks it selected from
            // the first non-zero value.
            return SelectionOpacity > 0;
        }
    }
}
