/*
 * Shows a web page whose site key placeholder is filled in, and sends the token it submits to the
 * view model for verification. The submit handler is attached only while the page is visible.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Pages.Verify;

public partial class ReCaptchaPage : BaseContentPage<ReCaptchaViewModel>
{
    public ReCaptchaPage(ReCaptchaViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
        InitializeHtml();
    }

    private void InitializeHtml()
    {
        ExecuteMethod(nameof(InitializeHtml), () =>
        {
            // Maps the literal placeholder text in the HTML to the configured site key.
            hybridWebView.HtmlReplacements = new()
            {
                { "${SITE_KEY}", Core.AppAssumptions.RECAPTCHA_SITE_KEY }
            };
        });
    }

    protected override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            // Removing before adding keeps a single subscription if OnAppearing runs again without
            // OnDisappearing, so one submission is not verified twice.
            hybridWebView.FormSubmitted -= HybridWebView_SubmitEvent;
            hybridWebView.FormSubmitted += HybridWebView_SubmitEvent;
        });
    }

    protected override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();

            hybridWebView.FormSubmitted -= HybridWebView_SubmitEvent;
        });
    }

    private void HybridWebView_SubmitEvent(object? sender, string token)
    {
        // Verification runs through the main-thread helper, so the view model's work on the token
        // happens there.
        ExecuteMethodOnMainThreadAsync(nameof(HybridWebView_SubmitEvent), async () =>
        {
            await ViewModel.VerifyReCaptchaTokenAsync(token);
        });
    }
}
