/*
 * Binds a fragment to a DashboardItem and, once an item is set, registers itself as that item's
 * gameboard view model state visual, through which the view model can trigger its enter and exit
 * animations. Here entering completes at once and exiting does nothing.
 */
using System.Threading.Tasks;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Fragments.Dashboard.BoardCleared;

public partial class BoardClearedFragment_V1 : BaseContentView, IGameboardStateVisual
{

    /// <summary>
    /// One-way bindable property with a null default; its changes arrive in OnPropertyChanged
    /// below, which performs the registration.
    /// </summary>
    public static readonly BindableProperty DashboardItemProperty = BindableProperty.Create("DashboardItem", typeof(DashboardItem), typeof(BoardClearedFragment_V1), default(DashboardItem), BindingMode.OneWay, null, null);

    public BoardClearedFragment_V1() : base(nameof(BoardClearedFragment_V1))
    {
        InitializeComponent();
    }

    public DashboardItem DashboardItem
    {
        get => (DashboardItem)GetValue(DashboardItemProperty);
        set => SetValue(DashboardItemProperty, value);
    }

    public Task AnimateStateEnterAsync() =>
        ExecuteMethodAsync(nameof(AnimateStateEnterAsync), () => Task.CompletedTask);

    public void AnimateStateExit()
    {
    }

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            // The null check skips registration when the binding clears the item.
            if (propertyName == DashboardItemProperty.PropertyName && DashboardItem != null)
            {
                // Nothing here clears the reference held by a previously bound item's view model.
                DashboardItem.GameboardViewModel.StateVisual = this;
            }

            if (propertyName == IsVisibleProperty.PropertyName)
                LogTrace($"BoardCleared :: IsVisible changed :: IsVisible :: {IsVisible}");
        });
    }
}
