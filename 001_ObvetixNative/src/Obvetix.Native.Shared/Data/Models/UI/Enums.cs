/*
 * Holds the UI enumerations that pages and view models share: menu item kinds, control states,
 * navigation modes, icon variants, page sequences, challenge and verification types, profile pages
 * and video upload errors. Apart from FallThemes, every member takes its implicit value, counting
 * from 0 in declaration order. Reordering members therefore changes their numbers.
 */
namespace Obvetix.Native.Data.Models.UI
{
	public enum MenuItemKind
	{
		MenuListHeadItem,
		MenuListItem,
		MenuListEntryItem,
		MenuDividerItem,
		MenuDisplayItem,
		MenuLinkItem,
		MenuBlockDisplayItem,
		MenuListHeaderDisplayItem,
		MenuDisplayItemSwitch,
		MenuDisplayItemCheckbox,
		MenuListLabelItem,
		MenuButtonItem
	}

	/// <summary>
	/// Pairs on/off with enabled/disabled in four members and adds error as a fifth state with
	/// value 4.
	/// </summary>
	public enum CheckBoxState
	{
		off_enabled,
		off_disabled,
		on_enabled,
		on_disabled,
		error
	}

	public enum NavigationMode
	{
		login,
		registration,
		menu,
		profileSetup,
		profileEdit,
		email,
		sms
	}

	public enum LoginFragmentKind
	{
		Username,
		Password
	}

	public enum TabKind
	{
		Dashboard,
		Learn,
		Redeem
	}

	public enum SelectionBoxKind
	{
		checkmark,
		x
	}

	public enum DashboardItemKind
	{
		Gameboard,
		ToDo,
		Rewards,
		Settings
	}

	public enum ArrowDirection
	{
		up,
		down
	}

	public enum ArrowKind
	{
		none,
		left_white,
		right_white
	}

	/// <summary>
	/// Each name joins a direction and a colour. Only down has the purple_blue and dark_grey
	/// variants.
	/// </summary>
	public enum ChevronKind
	{
		down_black,
		left_black,
		right_black,
		down_white,
		left_white,
		right_white,
		down_grey,
		left_grey,
		right_grey,
		down_blue,
		left_blue,
		right_blue,
		down_blue_grey,
		left_blue_grey,
		right_blue_grey,
		down_purple_blue,
		down_dark_grey
	}

	public enum CloseIconColor
	{
		black,
		white
	}

	public enum CloseIconKind
	{
		x,
		arrow
	}

	public enum CloseNavigationType
	{
		page,
		modal
	}

	public enum VerifyEmblemKind
	{
		none,
		clock,
		caution
	}

	public enum LockKind
	{
		none,
		locked_grey,
		locked_white,
		unlocked_blue
	}

	public enum BadgeType
	{
		None,
		Notification,
		New
	}

	public enum LearnCardEmblemKind
	{
		none,
		shield,
		clock,
		caution
	}

	public enum InfoItemKind
	{
		Title,
		SingleInfoField,
		MultiInfoField
	}

	public enum ProgressBarKind
	{
		Verification,
		ToDo_Header,
		ToDo_Card,
		RewardGoal_Header,
		RewardGoal_Card_Active_Goal,
		RewardGoal_Card_Subscription,
		RewardGoal_Card_Gift_Card,
		RewardGoal_Card_Charity,
		Simple
	}

	/// <summary>
	/// Unknown is 0, so an unset ButtonSize reads as Unknown.
	/// </summary>
	public enum ButtonSize
	{
		Unknown,
		Small,
		Medium,
		Large
	}

	public enum ButtonLoadingState
	{
		NotLoading,
		Loading,
		Success
	}

	public enum ButtonFontKind
	{
		Barlow,
		Quicksand,
	}

	public enum OnboardingFragmentKind
	{
		PageOne,
		PageTwo,
		PageThree
	}

	public enum WelcomePopupFragmentKind
	{
		PageOne,
		PageTwo,
		PageThree
	}

	/// <summary>
	/// Values follow declaration order, so PageFour is 2 and PageThree is 3. Any code that orders
	/// or casts these pages uses those numbers, not the names.
	/// </summary>
	public enum RegistrationFragmentKind
	{
		PageOne,
		PageTwo,
		PageFour,
		PageThree
	}

	public enum SMSVerificationFragmentKind
	{
		PageOne,
		PageTwo
	}

	public enum ToDoPageKind
	{
		CellFragment,
		InProgressHeader,
		GetVerified
	}

	/// <summary>
	/// None is 0, so a default PointsPillType reads as None.
	/// </summary>
	public enum PointsPillType
	{
		None,
		Points,
		Challenges,
		Streaks
	}

	public enum ChallengeType
	{
		Survey,
		Streak,
		StreakInfinite,
		SpecialTile,
		InstantRedemption,
	}

	public enum VerificationType
	{
		manual,
		recaptcha,
		instant,
	}

	public enum ProfilePageKind
	{
		basic_info,
		address,
		ethnicity,
		education,
		employment,
		income_household,
		parenting,
		save,
	}

	public enum ProfileLockStatus
	{
		loading,
		unlocked,
		locked,
	}

	/// <summary>
	/// Week1 is 1 and Halloween is 4. The default value 0 matches no named member, so an
	/// uninitialized FallThemes is not Week1.
	/// </summary>
	public enum FallThemes
	{
		Week1 = 1,
		Halloween = 4
	}

	public enum PrerollViewType
	{
		Splash,
		ImageViewer,
		WebViewer
	}

	public enum MessageViewIconKind
	{
		bookmark,
		checkmark
	}

	/// <summary>
	/// None is 0, so a default VideoUploadErrorCode reads as None.
	/// </summary>
	public enum VideoUploadErrorCode
	{
		None,
		UploadFailed,
		SizeTooLarge
	}
}
