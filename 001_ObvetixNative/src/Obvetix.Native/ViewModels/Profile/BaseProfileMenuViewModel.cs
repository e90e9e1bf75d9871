/*
 * Base class for profile menu screens that show a bonus-points offer. On init it reads an integer
 * from the feature-flag service and stores it. It marks the offer available only when that number
 * is above zero, and formats a coin label from it. Only the profile localization section is
 * requested.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Menu;
using Obvetix.Native.Shared;

namespace Obvetix.Native.ViewModels.Profile;

public abstract class BaseProfileMenuViewModel : MenuViewModel
{
	protected BaseProfileMenuViewModel(string trackPrefix, INavigation navigation, SettingsDashboardViewModel settingsDashboardViewModel) : base(trackPrefix, navigation, settingsDashboardViewModel) { }

	#region Bindable Properties
	/// <summary>
	/// Returned as a raw format string with a {0} slot; nothing in this class fills it in.
	/// </summary>
	public string Text_IntroTitleBonusPointsFormat => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Intro_Title_Bonus_Points_Format, "Personalize your questions and earn {0} points!");
	public string Text_BonusPointsCoinDisplayFormat => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Bonus_Points_Coin_Display_Format, "+{0}");

	private int _bonusPoints;
	public int BonusPoints
	{
		get { return _bonusPoints; }
		set
		{
			SetProperty(ref _bonusPoints, value);
		}
	}

	private string _bonusPointsCoinDisplay;
	public string BonusPointsCoinDisplay
	{
		get { return _bonusPointsCoinDisplay; }
		set
		{
			SetProperty(ref _bonusPointsCoinDisplay, value);
		}
	}

	private bool _areBonusPointsAvailable;
	public bool AreBonusPointsAvailable
	{
		get { return _areBonusPointsAvailable; }
		set
		{
			SetProperty(ref _areBonusPointsAvailable, value);
		}
	}
	#endregion	

	#region Helper Properties
	/// <summary>
	/// Queried from the feature-flag service on every read; OnInit reads it once and keeps the
	/// result in BonusPoints.
	/// </summary>
	public int ProfileBonusPoints => API.AppFeatureFlagService.GetIntVariation(AppFeature.UpdateProfilePointsBanner);
	#endregion

	#region Base Implementations
	#region Life Cycle
	public override void OnInit()
	{
		base.ExecuteMethod(nameof(OnInit), () =>
		{
			base.OnInit();

			// BonusPoints is set first because the next two lines are derived from it. Example: a
			// flag value of 50 gives AreBonusPointsAvailable true and, with the default format, a
			// coin label of "+50"; a value of 0 gives false.
			BonusPoints = ProfileBonusPoints;
			AreBonusPointsAvailable = BonusPoints > 0;
			BonusPointsCoinDisplay = string.Format(Text_BonusPointsCoinDisplayFormat, BonusPoints);
		});
	}
	#endregion

	protected override List<I18NTokenSection> GetLanguageSections()
	{
		return base.ExecuteFunction(nameof(GetLanguageSections), () =>
		{
			return new List<I18NTokenSection>()
			{
				I18NTokenSection.profile,
			};
		});
	}
	#endregion
}
