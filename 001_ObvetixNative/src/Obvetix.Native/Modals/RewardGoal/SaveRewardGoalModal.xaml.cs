/*
 * Code-behind for a full-screen popup bound to SaveRewardGoalViewModel. It builds a data template
 * that turns each reward item into a styled option button. The button's text, command, card type
 * and command parameter all come from that item. Style lookup checks the page's resources before
 * the application's.
 */
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Controls.Fabs;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.UITests.Data;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace Obvetix.Native.Modals.RewardGoal;

public partial class SaveRewardGoalModal : BaseFullPopupPage<SaveRewardGoalViewModel>
{
    public SaveRewardGoalModal()
    {
        InitializeComponent();
    }

    private DataTemplate CreateRewardItemTemplate()
    {
        // The factory runs once per realized item, so each item gets its own button.
        return new DataTemplate(() =>
        {
            var button = new RewardCardOptionButton();

            // If the key is missing or is not a Style, the button keeps its default look.
            if (FindResource("RewardCardOptionStyle") is Style style)
            {
                button.Style = style;
            }

            button.SetBinding(Button.TextProperty, new Binding("DollarAmount"));
            button.SetBinding(Button.CommandProperty, new Binding("TappedCommand"));
            button.SetBinding(RewardCardOptionButton.CardOptionTypeProperty, new Binding("CardOptionType"));
            // Binding "." passes the item itself, so TappedCommand receives the tapped item.
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            button.AutomationId = Automation.SaveRewardGoalModal_RewardItem;
            // Android gets 5 units of bottom padding; other platforms get none.
            button.SetValue(
                PaddedButton.CustomPaddingProperty,
                DeviceInfo.Platform == DevicePlatform.Android
                    ? new Thickness(0, 0, 0, 5)
                    : new Thickness(0, 0, 0, 0));

            return button;
        });
    }

    /// <summary>
    /// Page resources win when both dictionaries hold the key; the method returns null when neither
    /// does.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        {
            return value;
        }

        return null;
    }
}
