/*
 * Shows one view at a time out of the Views list, chosen either by CurrentPosition or by
 * CurrentView, and can animate the switch. Changes to these bindable properties arrive in
 * OnPropertyChanged. It records the index of the displayed content in _previousPosition, passes
 * the chosen view to ApplyViewAsync and then calls RaisePositionChanged. A CurrentView change that
 * points at a different index only sets CurrentPosition, so the position branch performs the
 * switch. The move methods step CurrentPosition within the list bounds and use that same path.
 */
using System.Collections;
using System.ComponentModel;
using System.Reactive;
using System.Runtime.CompilerServices;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using IView = Microsoft.Maui.IView;

namespace Obvetix.Native.Controls;

public class MultiView : BaseContentView
{
	#region Bindable Properties
	
	public static readonly BindableProperty ViewsProperty = BindableProperty.Create(nameof(Views), typeof(IEnumerable<BaseContentView>), typeof(MultiView));

	public static readonly BindableProperty CurrentPositionProperty = BindableProperty.Create(nameof(CurrentPosition), typeof(int), typeof(MultiView), 0);
	
	public static readonly BindableProperty CurrentViewProperty = BindableProperty.Create(nameof(CurrentView), typeof(View), typeof(MultiView));

    public static readonly BindableProperty ShouldAnimateProperty = BindableProperty.Create(nameof(ShouldAnimate), typeof(bool), typeof(MultiView), true);

	#endregion

	/// <summary>
	/// Index in Views of the content shown before the latest switch. It is -1 when no listed view
	/// was shown, and then RunTransitionAnimationAsync skips the outgoing animation.
	/// </summary>
	private int _previousPosition = -1;

	/// <summary>
	/// Constructor
	/// </summary>
	public MultiView() : base(nameof(MultiView))
	{
		
	}

	#region Events

	public event EventHandler<MultiViewPositionChangedEventArgs> PositionChanged;
    
    #endregion

    #region Properties
    
    public IEnumerable<BaseContentView> Views
	{
		get => (IEnumerable<BaseContentView>)GetValue(ViewsProperty);
		set => SetValue(ViewsProperty, value);
	}

	public int CurrentPosition
	{
		get => (int)GetValue(CurrentPositionProperty);
		set => SetValue(CurrentPositionProperty, value);
	}

	public View CurrentView
	{
		get => (View)GetValue(CurrentViewProperty);
		set => SetValue(CurrentViewProperty, value);
	}

	public bool ShouldAnimate
	{
		get => (bool)GetValue(ShouldAnimateProperty);
		set => SetValue(ShouldAnimateProperty, value);
	}
    #endregion

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		ExecuteMethodAsync(nameof(OnPropertyChanged), async delegate
		{
			base.OnPropertyChanged(propertyName);

			// Check for property changed
			if (propertyName == CurrentPositionProperty.PropertyName)
			{
				if (Views != null)
				{
					// Read before switching, so the event and the slide direction compare against
					// the view actually on screen.
					_previousPosition = Views.GetList().IndexOf(Content);
					if (CurrentPosition >= 0 && CurrentPosition <= Views.Count() - 1)
					{
						if (_previousPosition != CurrentPosition)
						{
							var newView = Views.ElementAt(CurrentPosition);

							await ApplyViewAsync(newView);

							RaisePositionChanged();
						}
					}
					else
					{
						// An out-of-range position is replaced by the index of the displayed view,
						// and that assignment raises this handler again with the new value.
						CurrentPosition = Views.GetList().IndexOf(Content);
					}
				}
			}
			else if (propertyName == CurrentViewProperty.PropertyName)
			{
				if (Views != null)
				{
					// The lookup compares by reference, so only an instance that is in Views is
					// found.
					var view = ((IEnumerable<object>)Views.GetList()).FirstOrDefault((v) => v == CurrentView) as View;
					if (Content != view)
					{
						var index = Views.GetList().IndexOf(view);
						// A different index is routed through CurrentPosition, whose branch
						// applies the view and raises the event. Otherwise the view is applied
						// directly here.
						if (index >= 0 && index != CurrentPosition)
						{
							CurrentPosition = index;
						}
						else
						{
							_previousPosition = Views.GetList().IndexOf(Content);
							await ApplyViewAsync(view);
							RaisePositionChanged();
						}
					}
				}
			}
			else if (propertyName == ViewsProperty.PropertyName && Views != null)
			{
				// A newly assigned list shows the element at the current position; for example,
				// position 0 shows its first view.
				var view = Views.ElementAt(CurrentPosition);

				await ApplyViewAsync(view);

				RaisePositionChanged();
			}
		}, null, forceSynchronous: false);
    }

    protected void RaisePositionChanged()
    {
        ExecuteMethod(nameof(RaisePositionChanged), delegate
		{
			// Listeners are told only when the index actually changed.
			if (_previousPosition != CurrentPosition)
			{
                PositionChanged?.Invoke(this, new MultiViewPositionChangedEventArgs(_previousPosition, CurrentPosition));	
			}
		});
	}

	public void MoveToNextView()
    {
        ExecuteMethod(nameof(MoveToNextView), delegate
		{
			// With three views, a position of 2 stays as it is. Otherwise the increment goes
			// through the setter and so through OnPropertyChanged.
			if (CurrentPosition < Views.Count() - 1)
			{
				CurrentPosition++;
			}
		});
    }

	public void MoveToPreviousView()
    {
        ExecuteMethod(nameof(MoveToPreviousView), delegate
		{
			if (CurrentPosition > 0)
			{
				CurrentPosition--;
			}
		});
    }

	private Task RunTransitionAnimationAsync(View newView)
    {
        return ExecuteMethodAsync(nameof(RunTransitionAnimationAsync), async delegate
		{
			// With no earlier listed view or no content, there is nothing to animate out.
			if (_previousPosition == -1 || Content == null)
			{
				return;
			}

			// Converts the screen's pixel width to device-independent units. For example, 1080
			// pixels at density 3 gives 360, so the old content slides 180.
			double width = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
			double translateDistance = width * 0.5f;

			// The outgoing view is wrapped and only the wrapper is moved and faded, so the view's
			// own TranslationX and Opacity stay untouched if it is shown again later.
			var contentView = new ContentView()
			{
				Content = Content
			};
			Content = contentView;

			// When both positions are equal, no animation runs, though the wrapper remains as
			// Content until it is replaced.
			if (_previousPosition < CurrentPosition)
			{
				// Moving to the right
				await Task.WhenAll(
					contentView.TranslateTo(-translateDistance, 0, 200, Easing.Linear),
					contentView.FadeTo(0, 200, Easing.Linear)
				);
			}
			else if (_previousPosition > CurrentPosition)
			{
				// Moving to the left
				await Task.WhenAll(
					contentView.TranslateTo(translateDistance, 0, 200, Easing.Linear),
					contentView.FadeTo(0, 200, Easing.Linear)
				);
			}
		});
	}

	private Task ApplyViewAsync(View view)
    {
        return ExecuteMethodAsync(nameof(ApplyViewAsync), async delegate
		{
			if (view != null)
			{
				if (ShouldAnimate)
				{
					await RunTransitionAnimationAsync(view);
					// Starting at zero opacity keeps the new view from appearing at full opacity
					// before its 200 ms fade-in.
					view.Opacity = 0;

					Content = view;

					await view.FadeTo(1, 200, Easing.Linear);
				}
				else
				{
					Content = view;
				}
                Content.BindingContext = view.BindingContext;

            }
        });
	}
}
