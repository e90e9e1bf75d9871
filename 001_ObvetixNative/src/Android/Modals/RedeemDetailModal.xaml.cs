/*
 * Builds one reward-option button for the redeem popup, styled from page or app resources and
 * bound to the amount, command and type of the option item it displays.
 */
using Android.Content;
using Android.Views.InputMethods;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Mopups.Hosting;
using Mopups.Interfaces;

namespace Obvetix.Native.Modals
{
	public partial class RedeemDetailModal : BaseFullPopupPage<RedeemDetailModalViewModel>
	{
		private object CreateRewardOptionButton()
		{
			var optionButton = new RewardCardOptionButton();

			object style = null;
			// Page resources take priority; the app-level lookup runs only when the page has no
			// such key or Resources is null, and the button gets a null style if neither level
			// defines it.
			if (Resources?.TryGetValue("RewardCardOptionStyle", out style) != true)
				Application.Current?.Resources?.TryGetValue("RewardCardOptionStyle", out style);
			optionButton.SetValue(VisualElement.StyleProperty, style);

			optionButton.SetBinding(Button.TextProperty, new Binding("DollarAmount"));
			optionButton.SetBinding(Button.CommandProperty, new Binding("TappedCommand"));
			// Passes the bound option item itself to the command.
			optionButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			optionButton.SetBinding(RewardCardOptionButton.CardOptionTypeProperty, new Binding("CardOptionType"));
			optionButton.SetValue(Element.AutomationIdProperty, Automation.RedeemDetailModal_RewardOption);

			// Android gets 5 units of bottom padding; other platforms get none.
			var customPadding = DeviceInfo.Platform == DevicePlatform.Android
				? new Thickness(0, 0, 0, 5)
				: new Thickness(0, 0, 0, 0);
			optionButton.SetValue(PaddedButton.CustomPaddingProperty, customPadding);

			return optionButton;
		}
	}
}
