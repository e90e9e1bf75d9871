/*
 * Supplies localized text for the onboarding focus popup and a close command that pops it. Every
 * string comes from the onboarding language section, which is also the only section this view
 * model requests.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;

using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.ViewModels;

public class OnboardingFocusPopupViewModel : BaseViewModel
{
	#region Fields

	private IAsyncRelayCommand _closeCommand;

	#endregion

	#region Constants

	public string Text_Title => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Focus_Title, "It pays to stay focused");
	public string Text_Subtitle_Top => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Focus_Subtitle_Top, "We want to test your focus and separate you from other members.");
	public string Text_Subtitle_Bottom => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Focus_Subtitle_Bottom, "You'll need to get some of them correct to move into the verification phase.");
	public string Text_GetStarted => API.Language.Localize(I18NTokenSection.onboarding, I18NToken.Onboarding_Focus_Action_Button, "Get Started");

	#endregion

	#region Properties

	/// <summary>
	/// The analytics page name reported for this popup.
	/// </summary>
	protected override string AnalyticsPageName => "Onboarding Focus";

	#endregion

	#region Commands

	public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseAsync));
	/// <summary>
	/// Pops a single popup through the "if necessary" helper, unlike the image viewer, which pops
	/// all of them.
	/// </summary>
	protected Task CloseAsync() => ExecuteMethodAsync(nameof(CloseAsync), async() => 
	{
		await API.PopupNavigation.PopIfNecessaryAsync();
	});

	#endregion

	#region Language

	/// <summary>
	/// Only the onboarding section is requested, because all four text tokens above belong to it.
	/// </summary>
	protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
	{
		return new List<I18NTokenSection>() { I18NTokenSection.onboarding };
	});

	#endregion
}
