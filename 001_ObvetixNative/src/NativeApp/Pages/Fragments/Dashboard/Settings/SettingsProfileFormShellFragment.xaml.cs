/*
 * Drives the settings profile form from changes in its parent view model while the fragment is on
 * screen. OnAppearing subscribes handlers to the form view model, the profile and the edit state,
 * and OnDisappearing removes the same three. Changes to the update state are passed to the app's
 * update handling only when no transition is running, and other changes ask the parent to check
 * whether a transition should start. When the transition state changes, a faulted update is shown
 * as a toast.
 */
using System.ComponentModel;
using System.Threading;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Profile;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, IProfileFormShellVisual
{
	public SettingsProfileFormShellFragment ()
	{
		InitializeComponent ();
	}


	protected override void OnAppearing()
	{
		// Each registration here has a matching removal in OnDisappearing, so change the source
		// and handler in both places together.
		WeakEventManager.AddEventHandler<INotifyPropertyChanged, PropertyChangedEventArgs>(ParentViewModel.ProfileFormViewModel, OnProfileFormViewModelPropertyChanged);
        WeakEventManager.AddEventHandler<INotifyPropertyChanged, PropertyChangedEventArgs>(ParentViewModel.Profile, OnProfilePropertyChanged);
        WeakEventManager.AddEventHandler<INotifyPropertyChanged, PropertyChangedEventArgs>(ParentViewModel.State, OnProfileStatePropertyChanged);

        // A running transition is left alone. Only a settled state with a field still being edited
        // is moved back to EditField.
        if (ParentViewModel.State.IsTransitionState == false)
        {
            // maintain focus logic if on a field after initial drop down finished animating
            if (ParentViewModel.Profile.EditingField != ProfileEditingField.None)
                ParentViewModel.State.TransitionTo(ProfileEditState.EditField);
        }
    }

	protected override void DoInitDynamics() {}

	protected override void OnDisappearing()
	{
		WeakEventManager.RemoveEventHandler<INotifyPropertyChanged, PropertyChangedEventArgs>(ParentViewModel.ProfileFormViewModel, OnProfileFormViewModelPropertyChanged);
        WeakEventManager.RemoveEventHandler<INotifyPropertyChanged, PropertyChangedEventArgs>(ParentViewModel.Profile, OnProfilePropertyChanged);
        WeakEventManager.RemoveEventHandler<INotifyPropertyChanged, PropertyChangedEventArgs>(ParentViewModel.State, OnProfileStatePropertyChanged);
	}

    private void OnProfileFormViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(ParentViewModel.UpdateState):
                // Updates that arrive during a transition are not passed on here. A fault from
                // them is shown later by OnProfileStatePropertyChanged.
                if (ParentViewModel.State.IsTransitionState == false)
                {
                    // The linked token source ties any work started for this update to the
                    // fragment's view lifetime token.
                    App.HandleUpdateState(deviceRotationObserver, ParentViewModel.ProfileFormViewModel.UpdateState,
                        _ => CancellationTokenSource.CreateLinkedTokenSource(viewLifetimeTokenSource.Token),
                        ErrorCopyEnum.Unknown, nameof(SettingsProfileFormShellFragment));
                }
                break;

            default:
                // Any other property change makes the parent recheck whether a transition should
                // start.
                ParentViewModel.HandleTriggerTransitionOnStateChanged();
                break;
        }
    }

    private void OnProfilePropertyChanged(object? sender, PropertyChangedEventArgs e) =>
        ParentViewModel.HandleTriggerTransitionOnStateChanged();

    private void OnProfileStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
		{
			// Handle displaying error during state changes
			case nameof(ProfileParentViewModel.State.TransitionState):
				// This runs on every TransitionState change, so a faulted update is shown once the
				// transition state moves.
				if (ParentViewModel.UpdateState.IsFaulted == true) {
					App.ErrorService.ShowToast(ParentViewModel.UpdateState.ToException().Message);
				}
				break;
		}
    }
}
