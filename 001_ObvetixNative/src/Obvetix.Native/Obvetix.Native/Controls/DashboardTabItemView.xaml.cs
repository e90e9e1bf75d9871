/*
 * Displays one dashboard tab from a bound DashboardItem: its icon, tab name and a selection frame.
 * The view dims itself when disabled. Assigning the item wires the tap command, copies the text
 * and binds IsEnabled and the frame opacity to the item, so later IsEnabled changes flow through
 * the IsEnabled branch of the same handler.
 */
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Resources;

namespace Obvetix.Native.Controls;

public partial class DashboardTabItemView : BaseContentView
{
    /// <summary>
    /// The registered name is "DashboardItemProperty", and the handler below compares against that
    /// string.
    /// </summary>
    public static readonly BindableProperty DashboardItemProperty = BindableProperty.Create(
        "DashboardItemProperty", typeof(DashboardItem), typeof(DashboardTabItemView), null, BindingMode.TwoWay);

    public DashboardTabItemView() : base("DashboardTabItemView")
    {
        InitializeComponent();
    }

    public DashboardItem DashboardItem
    {
        get => (DashboardItem)GetValue(DashboardItemProperty);
        set => SetValue(DashboardItemProperty, value);
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsEnabledProperty.PropertyName)
            {
                if (IsEnabled)
                {
                    iconLabel.Opacity = 1;
                    tabNameLabel.Opacity = 1;
                    selectionFrame.Opacity = DashboardItem.SelectionOpacity;
                }
                else
                {
                    iconLabel.Opacity = 0.5;
                    tabNameLabel.Opacity = 0.5;
                    // While disabled, a selected tab keeps a half-visible frame and an unselected
                    // one shows none.
                    selectionFrame.Opacity = DashboardItem.IsSelected ? .5 : 0;
                }
            }
            else if (propertyName == DashboardItemProperty.PropertyName)
            {
                // The recognizer is added only once, so a later item keeps the first item's
                // command and Kind parameter.
                if (parentGrid.GestureRecognizers.Count == 0)
                {
                    parentGrid.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = DashboardItem.ChangeTabCommand,
                        CommandParameter = DashboardItem.Kind,
                    });
                }

                iconLabel.IconText = DashboardItem.FontIcon;
                tabNameLabel.Text = DashboardItem.TabName;

                // An AutomationId already set on the view is kept.
                if (string.IsNullOrEmpty(AutomationId))
                {
                    AutomationId = DashboardItem.AutomationID;
                }

                this.SetBinding(IsEnabledProperty, new Binding(nameof(DashboardItem.IsEnabled), source: DashboardItem));
                selectionFrame.SetBinding(OpacityProperty, new Binding(nameof(DashboardItem.SelectionOpacity),
                    source: DashboardItem));
            }
        });
    }
}
