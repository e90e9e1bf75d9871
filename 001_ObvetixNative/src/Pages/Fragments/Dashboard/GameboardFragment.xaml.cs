/*
 * Shows one of three board-cleared views in a dashboard card, following the state of the bound
 * item's game board view model. When the binding context changes, the fragment subscribes to that
 * view model's property changes. It then replays a change of its board-cleared child, so the child
 * is hooked even if it was set before binding. Each later state change on the child hides all
 * three views and shows the one that matches the new state.
 */
using System.ComponentModel;
using Obvetix.Native.Core.Enums;
using Microsoft.Maui.Controls.Internals;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

public partial class GameboardFragment : DashboardFragment
{
	public GameboardFragment() : base(nameof(GameboardFragment))
	{
        InitializeComponent();
    }
    
    protected override void OnBindingContextChanged()
    {
        ExecuteMethod(nameof(OnBindingContextChanged), () =>
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                DashboardItem = BindingContext as Data.Models.UI.DashboardItem;
                
                if (DashboardItem?.DashboardViewModel.GameboardViewModel != null)
                {
                    // Removing before adding keeps a single handler when the same context is bound
                    // again, so a change is not handled twice.
                    DashboardItem.DashboardViewModel.GameboardViewModel.PropertyChanged -= GameboardViewModelOnPropertyChanged;
                    DashboardItem.DashboardViewModel.GameboardViewModel.PropertyChanged += GameboardViewModelOnPropertyChanged;
                    // Raised by hand because the board-cleared view model may already be set;
                    // without this call the fragment would only hear of it after the child is next
                    // reassigned.
                    GameboardViewModelOnPropertyChanged(this, new PropertyChangedEventArgs(nameof(DashboardItem.DashboardViewModel.GameboardViewModel.BoardClearedViewModel)));
                }
            }
            else if (DashboardItem != null)
            {
                // With the context cleared, detach from the previously bound item so it stops
                // driving this fragment.
                DashboardItem.DashboardViewModel.GameboardViewModel.PropertyChanged -= GameboardViewModelOnPropertyChanged;
            }
        });
    }

    private void GameboardViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ExecuteMethod(nameof(BoardClearedViewModelOnPropertyChanged), () =>
        {
            if (e.PropertyName == nameof(DashboardItem.DashboardViewModel.GameboardViewModel.BoardClearedViewModel))
            {
                // A newly assigned board-cleared view model is hooked with the same
                // remove-then-add pattern.
                DashboardItem.DashboardViewModel.GameboardViewModel.BoardClearedViewModel.PropertyChanged -= 
                    BoardClearedViewModelOnPropertyChanged;
                DashboardItem.DashboardViewModel.GameboardViewModel.BoardClearedViewModel.PropertyChanged += 
                    BoardClearedViewModelOnPropertyChanged;
            }
        });
    }

    private void BoardClearedViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ExecuteMethod(nameof(BoardClearedViewModelOnPropertyChanged), () =>
        {
            if (e.PropertyName == nameof(DashboardItem.DashboardViewModel.GameboardViewModel.BoardClearedViewModel.CurrentState))
            {
                // All views are hidden first so that at most one stays visible; Tiles, and any
                // state not listed, leave all three hidden.
                boardClearedFragmentV1.IsVisible = false;
                summerThemeFragment.IsVisible = false;
                fallThemeFragment.IsVisible = false;

                switch (DashboardItem.DashboardViewModel.GameboardViewModel.BoardClearedViewModel.CurrentState)
                {
                    case GameboardState.SummerThemeBoardCleared:
                        summerThemeFragment.IsVisible = true;
                        break;
                    case GameboardState.FallThemeBoardCleared:
                        fallThemeFragment.IsVisible = true;
                        break;
                    case GameboardState.GameboardCleared_V1:
                        boardClearedFragmentV1.IsVisible = true;
                        break;
                    case GameboardState.Tiles:
                        boardClearedFragmentV1.IsVisible = false;
                        summerThemeFragment.IsVisible = false;
                        break;
                }
            }
        });
    }

    public Animation GetSpringThemeOpacityAdjustmentAnimation(double targetOpacity)
    {
        return ExecuteFunction<Animation>(nameof(GetSpringThemeOpacityAdjustmentAnimation), () => null);
    }
}
