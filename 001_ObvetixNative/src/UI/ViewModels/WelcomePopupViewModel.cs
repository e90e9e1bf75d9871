/*
 * Drives a three-page welcome popup whose pages are bound from FragmentInfos. Each entry names its
 * page kind and points back at this view model, so every page can bind the localized texts defined
 * here. CurrentPosition tracks the visible page. The next command increments it, and IsNextVisible
 * hides the next button on the last page, index 2. Skip and close both pop the popup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.ViewModels;

public class WelcomePopupViewModel : BaseViewModel
{
	#region Bindable Properties
	public string Text_Page1_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Title_P1, "Welcome to Obvetix");
	public string Text_Page1_Subtitle_Top => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Subtitle_Top_P1, "Thanks for signing up.");
	public string Text_Page1_Subtitle_Bottom => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Subtitle_Bottom_P1, "Time to start earning points!");
	public string Text_Page1_Bottom => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Bottom_P1, "Learn how you can get to your first reward in 3 easy steps");

	public string Text_Page2_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Title_P2, "Earn rewards in 1-2-3");
	public string Text_Page2_Step1_Heading => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Step1_Heading, "1. Tap on tiles");
	public string Text_Page2_Step1_Subheading => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Step1_Subheading, "and earn points for your opinions");
	public string Text_Page2_Step2_Heading => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Step2_Heading, "2. Stay focused");
	public string Text_Page2_Step2_Subheading => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Step2_Subheading, "and give your honest feedback");
	public string Text_Page2_Step3_Heading => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Step3_Heading, "3. Get verified");
	public string Text_Page2_Step3_Subheading => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Step3_Subheading, "to unlock the full experience");
	
	public string Text_Page3_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Title_P3, "You're on your way!");
	public string Text_Page3_Subtitle => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Subtitle_P3, "Earn and redeem points for a reward from your favorite brands.");
	public string Text_Page3_Bottom => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Bottom_P3, "Every 1,000 points is worth $5 and you can choose from options like Amazon.com, Spotify or Nike.");

	public string Text_GetStarted => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Get_Started, "Get Started");
	public string Text_Skip => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Skip, "SKIP");
	public string Text_Next => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Popup_Next, "NEXT");

	/// <summary>
	/// Derived from CurrentPosition and has no setter of its own, so CurrentPosition's setter
	/// raises its change notification. With pages at indexes 0 to 2, positions 0 and 1 show the
	/// next button and 2 hides it.
	/// </summary>
	public bool IsNextVisible => CurrentPosition != 2;

	private int _currentPosition;
	public int CurrentPosition
	{
		get => _currentPosition;
		set
		{
			// Only values that differ get through. SetProperty compares as well and returns true
			// only when it stored a new value, which is when the dependent IsNextVisible
			// notification is raised.
			if (value != _currentPosition)
			{
				if (SetProperty(ref _currentPosition, value))
				{
					OnPropertyChanged(nameof(IsNextVisible));
				}
			}
		}
	}

	private ObservableCollection<WelcomePopupFragmentInfo> _fragmentInfos;
	public ObservableCollection<WelcomePopupFragmentInfo> FragmentInfos
	{
		get => _fragmentInfos;
		set
		{
			SetProperty(ref _fragmentInfos, value);
		}
	}
	#endregion

	#region Constructors
	public override void OnInit()
	{
		base.ExecuteMethod(nameof(OnInit), () =>
		{
			base.OnInit();
			// The order of this list sets the index of each page, and IsNextVisible depends on it,
			// so the third page has to stay at index 2.
			var fragments = new List<WelcomePopupFragmentInfo>
			{
				new WelcomePopupFragmentInfo
				{
					FragmentKind = WelcomePopupFragmentKind.PageOne,
					ViewModel = this
				},
				new WelcomePopupFragmentInfo
				{
					FragmentKind = WelcomePopupFragmentKind.PageTwo,
					ViewModel = this
				},
				new WelcomePopupFragmentInfo
				{
					FragmentKind = WelcomePopupFragmentKind.PageThree,
					ViewModel = this
				}
			};

			// Wrapped in a new ObservableCollection and assigned through the property, so the
			// binding gets one change notification carrying all three pages.
			FragmentInfos = new ObservableCollection<WelcomePopupFragmentInfo>(fragments);
		});
	}
	#endregion

	#region Base Implementations
	protected override List<I18NTokenSection> GetLanguageSections()
	{
		return base.ExecuteFunction(nameof(GetLanguageSections), () =>
		{
			return new List<I18NTokenSection>() { I18NTokenSection.onboarding };
		});
	}
	#endregion

	#region Commands
	private IAsyncRelayCommand _closeCommand;
	public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseAsync));

	protected Task CloseAsync()
	{
		return ExecuteMethodAsync(nameof(CloseAsync), async () =>
		{
			await API.PopupNavigation.PopIfNecessaryAsync();
		});
	}

	private Command _nextCommand;
	/// <summary>
	/// A plain synchronous Command, unlike the async relay commands for close and skip, because
	/// Next only changes a property.
	/// </summary>
	public Command NextCommand => _nextCommand ?? (_nextCommand = new Command(Next));

	protected void Next()
	{
		base.ExecuteMethod(nameof(Next), () =>
		{
			// The increment has no upper limit. Example: from position 1 it moves to 2, which
			// turns IsNextVisible false.
			CurrentPosition++;
		});
	}

	private IAsyncRelayCommand _skipCommand;
	public IAsyncRelayCommand SkipCommand => _skipCommand ?? (_skipCommand = new AsyncRelayCommand(SkipAsync));

	protected Task SkipAsync()
	{
		return ExecuteMethodAsync(nameof(SkipAsync), async () =>
		{
			// Skipping has no behaviour of its own; it closes through CloseAsync, so the popup is
			// popped the same way.
			await CloseAsync();
		});
	}
	#endregion
}
