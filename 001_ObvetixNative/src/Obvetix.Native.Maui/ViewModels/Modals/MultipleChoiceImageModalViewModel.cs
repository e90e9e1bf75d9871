/*
 * Backs a swipeable image viewer that opens with a list of image items and a start position, and
 * tracks which item is shown and whether the left and right arrows are visible. Every route that
 * moves Position (the view binding, a reported swipe, or a forced swipe) ends in ApplyArrows,
 * which hides the left arrow on the first item and the right arrow on the last. Opening and
 * closing are sent to analytics with an attribution string made from a new Guid in OnInit. Closing
 * also scrolls the calling visual to the last viewed item before popping all popups, and an image
 * load failure sets HasError.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using Microsoft.Maui;
using Microsoft.Maui.Controls;

using CommunityToolkit.Mvvm.Input;

using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.Core.Parameters;

namespace Obvetix.Native.ViewModels;

public class MultipleChoiceImageModalViewModel : BaseViewModel<MultipleChoiceImageModalParameters>
{
	#region Internal Vars

	private List<MultipleChoiceImageItem> _items;

	private bool _hasLeftArrow;

	private bool _hasRightArrow;

	private string _imageAttribution;

	private int _position;

	private bool _hasError;

	private Command _imageErrorCommand;
	private IAsyncRelayCommand _closeCommand;
	private Command _swipedCommand;
	private Command<SwipeDirection> _forceSwipeCommand;

	#endregion

	#region Const

	public string Text_Photo_Error => API.Language.Localize(I18NTokenSection.general, I18NToken.PhotoModal_Error_Text, "Uh oh...");

	#endregion

	#region Bindable Props

	public List<MultipleChoiceImageItem> Items
	{
		get => _items;
		set => SetProperty(ref _items, value);
	}

	public bool HasLeftArrow
	{
		get => _hasLeftArrow;
		set => SetProperty(ref _hasLeftArrow, value);
	}

	public bool HasRightArrow
	{
		get => _hasRightArrow;
		set => SetProperty(ref _hasRightArrow, value);
	}

	public string ImageAttribution
	{
		get => _imageAttribution;
		set => SetProperty(ref _imageAttribution, value);
	}

	/// <summary>
	/// SetProperty returns false for an equal value, so the arrows are recomputed only when the
	/// index really changes.
	/// </summary>
	public int Position
	{
		get => _position;
		set
		{
			if (SetProperty(ref _position, value))
			{
				ApplyArrows();
			}
		}
	}

	public bool HasError
	{
		get => _hasError;
		set => SetProperty(ref _hasError, value);
	}

	public Command ImageErrorCommand => _imageErrorCommand ?? (_imageErrorCommand = new Command(ImageError));
	protected void ImageError()
	{
		ExecuteBeginMethodOnUI(nameof(ImageError), () =>
		{
			HasError = true;
		});
	}

	public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseAsync));
	public Task CloseAsync() => ExecuteMethodAsync(nameof(CloseAsync), async() =>
	{
		API.SegmentAnalytics.TrackMediaCollapsed(Parameter.Mission, Parameter.Mission.first_action, ImageAttribution);

		// The underlying list is scrolled to the item the user last viewed so both views line up;
		// nothing happens when no visual was passed in.
		Parameter.ImageChoiceVisual?.ScrollToItem(this.Position);

		await API.PopupNavigation.PopAllIfNecessaryAsync();
	});

	public Command SwipedCommand => _swipedCommand ?? (_swipedCommand = new Command(HandleSwipe));
	/// <summary>
	/// Recomputes the arrows from the current Position after the view reports a swipe.
	/// </summary>
	void HandleSwipe() => ExecuteMethod(nameof(HandleSwipe), () =>
	{
		ApplyArrows();
	});

	// Our collection view is a little jinky with swiping so I added the forced swipe
	// mechanism.
	public Command<SwipeDirection> ForceSwipeCommand => _forceSwipeCommand ?? (_forceSwipeCommand = new Command<SwipeDirection>(ForceSwipe));
	void ForceSwipe(SwipeDirection direction) => ExecuteMethod(nameof(ForceSwipe), () =>
	{
		switch (direction)
		{
			// A left swipe moves to the next item and stops at the last index. For example, with 3
			// items at position 2, nothing happens.
			case SwipeDirection.Left:
				if (Position != (this.Items.Count - 1))
				{
					Position++;
				}
				break;
			// A right swipe moves back one item and stops at index 0.
			case SwipeDirection.Right:
				if (Position != 0)
				{
					Position--;
				}
				break;
		}
	});

	#endregion

	#region Init

	public override void OnInit()
	{
		ExecuteMethod(nameof(OnInit), () =>
		{
			base.OnInit();

			Items = Parameter.Items;
			// Position starts at 0 and its setter does not fire for an unchanged 0, so the start
			// arrow state is set here: the right arrow is on and the left arrow keeps its default
			// of false.
			HasRightArrow = true;

			ImageAttribution = Guid.NewGuid().AsImageAttribution();

			// Only a nonzero start changes Position, and that change triggers ApplyArrows through
			// the setter.
			if (Parameter.StartPosition != 0)
			{
				Position = Parameter.StartPosition;
			}
		});
	}

	public override void OnAppearing()
	{
		ExecuteMethod(nameof(OnAppearing), () =>
		{
			base.OnAppearing();

			API.SegmentAnalytics.TrackMediaExpanded(Parameter.Mission, Parameter.Mission.first_action, ImageAttribution);
		});
	}

	#endregion

	#region Logic

	private void ApplyArrows()
	{
		ExecuteMethod(nameof(ApplyArrows), () =>
		{
			// Without items, the arrow flags keep whatever values they already have.
			if (Items != null)
			{
				// The first-item check runs first, so with a single item (where Count - 1 is 0)
				// the right arrow stays visible and the left arrow is hidden.
				if (Position == 0)
				{
					HasLeftArrow = false;
					HasRightArrow = true;
				}
				else if (Position == (Items.Count - 1))
				{
					HasRightArrow = false;
					HasLeftArrow = true;
				}
				else
				{
					HasLeftArrow = true;
					HasRightArrow = true;
				}
			}
		});
	}

	#endregion
}
