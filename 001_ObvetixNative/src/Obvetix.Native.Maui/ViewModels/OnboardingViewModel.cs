/*
 * Drives a three-page onboarding carousel in which CurrentPosition is the single source of page
 * state. When the position changes, its setter logs a "Welcome N" screen view and sets the back,
 * previous and skip button flags for that page. Next increments the position until the last index
 * (2) and then opens WelcomePage, Skip opens WelcomePage directly, Back decrements the position,
 * and Login opens LoginPage. Each fragment info carries this view model, so every page binds to
 * the same texts and commands.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages;
using Obvetix.Native.Pages.Onboarding;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.ViewModels;

public class OnboardingViewModel : BaseViewModel
{
	#region Fields

	private int _currentPosition;

	private bool _hasBackButton;

	private bool _hasPreviousButton;

	private bool _hasSkipButton;

	private ObservableCollection<OnboardingFragmentInfo> _fragmentInfos;

	private IAsyncRelayCommand _navigateToLoginCommand;

	private IAsyncRelayCommand _navigateNextCommand;

	private Command _navigateBackCommand;

	private IAsyncRelayCommand _skipCommand;

	#endregion

	#region Constants

	public string Text_Page_One_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Page1_Title, "Easy to play");

	public string Text_Page_One_Body => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Page1_BodyText, "Tap a tile to pull up a new question.");

	public string Text_Page_Two_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Page2_Title, "Easy to answer");

	public string Text_Page_Two_Body => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Page2_BodyText, "The more questions you answer, the more points you get.");

	public string Text_Page_Three_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Page3_Title, "Easy to earn");

	public string Text_Page_Three_Body => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Page3_BodyText, "Redeem your points for cool rewards.");

	public string Text_Page_Four_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Title, "Welcome to Obvetix");

	public string Text_Page_Four_Body => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Welcome_Body, "Put your opinions to work for free.");

	public string Text_Onboarding_Next_Button => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Next_Button, "Next");

	public string Text_Onboarding_Login_Button => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Login_Button, "Log in");

	public string Text_Skip => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Skip_Button, "SKIP");

	public string Text_Prev => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Prev_Button, "PREV");

	public string Text_Next => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Next_Button, "NEXT");

	#endregion

	#region Properties

	/// <summary>
	/// Left empty; per-page screen views are sent from ProcessCurrentPositionChange instead.
	/// </summary>
	protected override string AnalyticsPageName { get; } = string.Empty;

	public int CurrentPosition
	{
		get => _currentPosition;
		set
		{
			// Page handling runs only on a real change, because SetProperty returns false when the
			// value is the same.
			if (SetProperty(ref _currentPosition, value))
			{
				ProcessCurrentPositionChange();
			}
		}
	}

	public bool HasBackButton
	{
		get => _hasBackButton;
		set => SetProperty(ref _hasBackButton, value);
	}

	public bool HasPreviousButton
	{
		get => _hasPreviousButton;
		set => SetProperty(ref _hasPreviousButton, value);
	}

	public bool HasSkipButton
	{
		get => _hasSkipButton;
		set => SetProperty(ref _hasSkipButton, value);
	}

	public ObservableCollection<OnboardingFragmentInfo> FragmentInfos
	{
		get => _fragmentInfos;
		set => SetProperty(ref _fragmentInfos, value);
	}

	#endregion

	#region Init

	public override void OnInit()
	{
		ExecuteMethod(nameof(OnInit), () =>
		{
			base.OnInit();

			// These values match page one because CurrentPosition starts at 0 and the setter never
			// fires for it. For the same reason, neither ApplyPageOneVisual nor the "Welcome 1"
			// screen view runs at startup.
			HasBackButton = false;
			HasSkipButton = true;
			HasPreviousButton = false;

			// The three fragments take indexes 0 to 2, which are the positions handled by
			// ProcessCurrentPositionChange and NavigateNextAsync.
			var fragmentInfos = new List<OnboardingFragmentInfo> 
			{
				new OnboardingFragmentInfo() { FragmentKind = OnboardingFragmentKind.PageOne, ViewModel = this },
				new OnboardingFragmentInfo() { FragmentKind = OnboardingFragmentKind.PageTwo, ViewModel = this },
				new OnboardingFragmentInfo() { FragmentKind = OnboardingFragmentKind.PageThree, ViewModel = this }
			};

			FragmentInfos = new ObservableCollection<OnboardingFragmentInfo>(fragmentInfos);
		});
	}

	#endregion

	#region Language

	protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
	{
		return new List<I18NTokenSection>() { I18NTokenSection.onboarding };
	});

	#endregion

	protected void ProcessCurrentPositionChange()
	{
		ExecuteMethod(nameof(ProcessCurrentPositionChange), () =>
		{
			// A position outside 0 to 2 logs nothing and leaves the button flags unchanged.
			if (CurrentPosition == 0)
			{
				// Screen names count from 1, while positions count from 0.
				API.SegmentAnalytics.ScreenView("Welcome 1");

				ApplyPageOneVisual();
			}
			else if (CurrentPosition == 1)
			{
				API.SegmentAnalytics.ScreenView("Welcome 2");

				ApplyPageTwoVisual();
			}
			else if (CurrentPosition == 2)
			{
				API.SegmentAnalytics.ScreenView("Welcome 3");

				ApplyPageThreeVisual();
			}
		});
	}

	#region Visuals

	protected void ApplyPageOneVisual()
	{
		ExecuteMethod(nameof(ApplyPageOneVisual), () =>
		{
			HasBackButton = false;
			HasSkipButton = true;
			HasPreviousButton = false;
		});
	}

	protected void ApplyPageTwoVisual()
	{
		ExecuteMethod(nameof(ApplyPageTwoVisual), () =>
		{
			// Pages two and three set identical flags: back and previous are shown, and skip is
			// hidden.
			HasBackButton = true;
			HasSkipButton = false;
			HasPreviousButton = true;
		});
	}

	protected void ApplyPageThreeVisual()
	{
		ExecuteMethod(nameof(ApplyPageThreeVisual), () =>
		{
			HasBackButton = true;
			HasSkipButton = false;
			HasPreviousButton = true;
		});
	}

	#endregion

	#region Logic

	public IAsyncRelayCommand NavigateToLoginCommand => _navigateToLoginCommand ?? (_navigateToLoginCommand = new AsyncRelayCommand(NavigateToLoginAsync));
	private Task NavigateToLoginAsync() => ExecuteMethodAsync(nameof(NavigateToLoginAsync), async () =>
	{
		// A new, empty LoginPageParameters is passed on each tap.
		await Navigation.GoToAsync<LoginPage, LoginPageParameters>(new LoginPageParameters(), animated: true, popCurrent: false);
	});

	public IAsyncRelayCommand NavigateNextCommand => _navigateNextCommand ?? (_navigateNextCommand = new AsyncRelayCommand(NavigateNextAsync));
	public Task NavigateNextAsync() => ExecuteMethodOrSkipAsync(nameof(NavigateNextAsync), async () =>
	{
		// On the last index the next step leaves the carousel. From index 1, for example, a tap
		// sets the position to 2 and shows page three, and a second tap opens WelcomePage.
		if (CurrentPosition == 2)
		{
			await Navigation.GoToAsync<WelcomePage>(animated: true, popCurrent: false);
		}
		else
		{
			CurrentPosition++;
		}
	});

	public Command NavigateBackCommand => _navigateBackCommand ?? (_navigateBackCommand = new Command(NavigateBack));
	public void NavigateBack() => ExecuteMethod(nameof(NavigateBack), () =>
	{
		// There is no lower bound here; on page one, HasBackButton and HasPreviousButton are
		// false.
		CurrentPosition--;
	});

	public IAsyncRelayCommand SkipCommand => _skipCommand ?? (_skipCommand = new AsyncRelayCommand(SkipAsync));
	public Task SkipAsync() => ExecuteMethodOrSkipAsync(nameof(SkipAsync), async () =>
	{
		// Opens WelcomePage from any page, the same destination that Next reaches from the last
		// page.
		await Navigation.GoToAsync<WelcomePage>(animated: true, popCurrent: false);
	});

	#endregion
}
