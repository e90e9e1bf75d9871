/*
 * Hosts an action's content inside a parent page. On init it takes the action view model from the
 * parameters, builds the content view for the requested fragment type, binds that view to the
 * action view model, exposes the view, and finally calls Initialize on the parent visual.
 * Disappearing is forwarded to the action view model.
 */
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Data;
using Obvetix.Native.Pages.Actions.Fragments;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.ViewModels;

public class ParentActionViewModel : BaseViewModel<ParentActionPageParameters>
{
	private ActionViewModel<ActionRouteInfo> _actionViewModel;

	private BaseActionContentView _actionContentFragment;

	/// <summary>
	/// This must be assigned before OnInit runs, because OnInit calls Initialize on it.
	/// </summary>
	public IParentActionVisual ParentActionVisual { get; set; }

	public ActionViewModel<ActionRouteInfo> ActionViewModel
	{
		get => _actionViewModel;
		set => SetProperty(ref _actionViewModel, value);
	}

	public BaseActionContentView ActionContentFragment
	{
		get => _actionContentFragment;
		set => SetProperty(ref _actionContentFragment, value);
	}

	// Lifecycle -------------------------------------------

	public override void OnInit()
	{
		ExecuteMethod(nameof(OnInit), () =>
		{
			base.OnInit();

			// Also exposed through the bindable property so the page can bind to it.
			ActionViewModel = Parameter.ActionViewModel;

			var actionContentFragment = GetFragmentForType(Parameter.FragmentType);
			// The content view binds to the action view model rather than to this parent view
			// model.
			actionContentFragment.BindingContext = Parameter.ActionViewModel;

			ActionContentFragment = actionContentFragment;

			// Runs last, after the content view has been assigned to ActionContentFragment.
			ParentActionVisual.Initialize();
		});
	}

	public override void OnDisappearing()
	{
		ExecuteMethod(nameof(OnDisappearing), () =>
		{
			base.OnDisappearing();

			// The null-conditional call skips forwarding when no action view model was set.
			ActionViewModel?.OnDisappearing();
		});
	}

	// Inner ----------------------------------------------

	private BaseActionContentView GetFragmentForType(ParentActionFragmentType fragmentType)
	{
		return ExecuteFunction(nameof(GetFragmentForType), () =>
		{
			switch (fragmentType)
			{
				case ParentActionFragmentType.NumericOpenEnded:
					return (BaseActionContentView)new ActionNumericOpenEndedFragment();
				case ParentActionFragmentType.MaxDiff:
					return new ActionMaxDiffFragment();
				case ParentActionFragmentType.Scale:
					return new ActionGridScaleFragment();
				// Any fragment type not listed above falls back to the open-ended fragment.
				default:
					return new ActionOpenEndedFragment();
			}
		});
	}
}
