/*
 * Builds the text of a popup that shows how much of a reward the signed-in viewer can redeem.
 * Before the popup appears, it reads the brand and reward option from the view model, works out
 * the amounts, and hands the finished formatted text back to the view model.
 */
using CommunityToolkit.Maui.Extensions;
using Obvetix.Native.Constants;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI.Rewards;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Modals;

[XamlFilePath("Modals/RedeemDetailModal.xaml")]
public partial class RedeemDetailModal : BaseFullPopupPage<RedeemDetailModalViewModel>
{
    public RedeemDetailModal() : base() 
    {
        InitializeComponent();
    }

    protected override async Task OnBeforeAppearingAsync()
    {
        await base.OnBeforeAppearingAsync();

        var brand = ViewModel.Brand;
        var option = ViewModel.RewardOption;
        // Without both a brand and an option there is nothing to show, so the popup closes before
        // any formatting runs.
        if (brand == null || option == null)
        {
            await this.ClosePopupAsync();
            return;
        }

        var fullyQualifiedDollarAmount = string.Format(Formats.Currency, option.DollarAmount);
        // For PayPal, the same formatted amount gets an extra leading dollar sign.
        if(option.CardOptionType == RewardCardOptionType.Paypal)
        {
            var dollarValue = string.Format(Formats.Currency, option.DollarAmount);
            fullyQualifiedDollarAmount = $"${dollarValue}";
        }

        // Only the discount text is used; the second tuple value is discarded.
        var (discountString, _) = TapjoyDiscount.GetDiscountString(option.DiscountedPrice, option.OriginalPrice, fullyQualifiedDollarAmount);
        // This stays "0.00" unless the viewer's earnings cover the option's cost.
        var availableCurrency = "0.00";

        if (ViewerUser.Instance.GetActiveViewer() is User user 
                && int.TryParse(user.Earned, out var earned)
                && option.DollarAmount.TryParseTapjoyAmount(out var amount))
        {
            // The option amount is scaled by 100 to match the units of earned. For example, an
            // amount of 10 needs earned of at least 1000.
            var parsed = amount * 100;
            if (earned >= parsed)
            {
                // Dividing by 100.0 avoids integer division, so earned 1250 shows as "12.5".
                availableCurrency = (earned / 100.0).ToString("0.##");
            }
        }

        var fontSize = 18.ToFontSize(AppConstants.Font.Regular);
        var highlightFontSize = 20.ToFontSize(AppConstants.Font.Regular);
        var textFormatter = new MultiBindingTextFormatter(new Thickness(0))
                            .SetDefaultFontSize(fontSize)
                            .CreateTextBox(LocalizedStrings.RedeemDetailModalYouHaveLabel, Colors.Black)
                            .CreateTextBox(availableCurrency, AppColors.BrandCyan, fontFamily: AppConstants.Font.Bold, propertyMode: BindingMode.OneWay)
                            .SetFontSize(highlightFontSize)
                            .CreateTextBox($" {LocalizedStrings.EarnedCoinsLabel}\n", AppColors.BrandCyan, fontFamily: AppConstants.Font.Bold)
                            .CreateTextBox(LocalizedStrings.UseCoinsForLabel)
                            .CreateTextBox($" {fullyQualifiedDollarAmount}.", Colors.Black, fontFamily: AppConstants.Font.Bold)
                            .CreateTextBox($" {LocalizedStrings.CoinsPerDollarLabel}");

        // The partner discount sentence is added only when a discount string was produced.
        if(!string.IsNullOrEmpty(discountString))
        {
            textFormatter = textFormatter
                            .CreateTextBox($" {LocalizedStrings.RedeemDetailModalCoinsBuysLabel} ")
                            .CreateTextBox(option.DollarAmount, Colors.Black, fontFamily: AppConstants.Font.Bold)
                            .CreateTextBox($" {LocalizedStrings.RedeemDetailModalFromPartnerLabel}")
                            .CreateTextBox(discountString, AppColors.BrandCyan, fontFamily: AppConstants.Font.Bold);
        }

        brand.ConvertFavouriteToFavText();
        ViewModel.FormattedText = textFormatter.FormattedString;
    }
}
