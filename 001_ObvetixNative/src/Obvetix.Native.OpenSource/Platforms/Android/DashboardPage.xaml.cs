/*
 * Builds the data bindings the dashboard page attaches to its controls, each naming by path string
 * a property on the page's binding context. Every property is expression-bodied, so each read
 * creates a new Binding and no two targets share one instance. Paths are resolved only at runtime,
 * so a misspelled path is not caught at compile time.
 */
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages;

public partial class DashboardPage
{
   #region Bindings

   private static BindingBase DashboardItemsBinding => new Binding("DashboardItems");

   private static BindingBase CurrentPagePositionBinding => new Binding("CurrentPagePosition");

   private static BindingBase HasConnectionErrorBinding => new Binding("HasConnectionError");

   private static BindingBase NetworkErrorTitleBinding => new Binding("Text_Network_Error_View_Title");

   private static BindingBase NetworkErrorBodyBinding => new Binding("Text_Network_Error_View_Body");

   private static BindingBase CancelledTileColorBinding => new Binding("CancelledTileColor");

   private static BindingBase NotificationMessageBinding => new Binding("NotificationMessage");

   private static BindingBase NotificationIconBinding => new Binding("NotificationIcon");

   private static BindingBase CloseTileTooltipCommandBinding => new Binding("CloseTileTooltipCommand");

   private static BindingBase LogoTappedCommandBinding => new Binding("LogoTappedCommand");

   /// <summary>
   /// Dotted paths walk through StreaksProgressData to its member, so the bound value can follow a
   /// replaced StreaksProgressData object as well as changes to its own property, where both raise
   /// change notifications.
   /// </summary>
   private static BindingBase ShouldShowStreaksPillBinding => new Binding("StreaksProgressData.ShouldShowStreaksPill");

   private static BindingBase ShouldShowCountBinding => new Binding("StreaksProgressData.ShouldShowCount");

   private static BindingBase StreakCountBinding => new Binding("StreaksProgressData.StreakCount");

   private static BindingBase ShouldShowChallengesPillBinding => new Binding("ShouldShowChallengesPill");

   private static BindingBase ShowChallengesModalCommandBinding => new Binding("ShowChallengesModalCommand");

   /// <summary>
   /// All four PointsPillProgressData bindings share the same root segment, so assigning a new
   /// PointsPillProgressData object can refresh progress, percent, colour and tap command together.
   /// </summary>
   private static BindingBase ShouldShowProgressBinding => new Binding("PointsPillProgressData.ShouldShowProgress");

   private static BindingBase PercentToNextRewardBinding => new Binding("PointsPillProgressData.PercentToNextReward");

   private static BindingBase ProgressColorBinding => new Binding("PointsPillProgressData.ProgressColor");

   private static BindingBase TapCommandBinding => new Binding("PointsPillProgressData.TapCommand");

   /// <summary>
   /// Indexer paths pick an item of DashboardItems by position; these four fixed bindings reach
   /// positions 0 through 3, so items at higher positions get no binding here.
   /// </summary>
   private static BindingBase DashboardItem0Binding => new Binding("DashboardItems[0]");

   private static BindingBase DashboardItem1Binding => new Binding("DashboardItems[1]");

   private static BindingBase DashboardItem2Binding => new Binding("DashboardItems[2]");

   private static BindingBase DashboardItem3Binding => new Binding("DashboardItems[3]");

   private static BindingBase ShouldShowRewardGoalModalBinding => new Binding("ShouldShowRewardGoalModal");

   private static BindingBase CloseRewardGoalModalCommandBinding => new Binding("CloseRewardGoalModalCommand");

   private static BindingBase ShouldShowChallengesModalBinding => new Binding("ShouldShowChallengesModal");

   #endregion
}
