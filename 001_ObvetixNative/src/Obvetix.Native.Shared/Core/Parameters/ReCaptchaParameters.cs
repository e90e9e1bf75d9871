/*
 * Carries the dashboard view model and the place a captcha verification started from.
 */
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Core.Parameters;

public class ReCaptchaParameters
{
    public DashboardViewModel DashboardViewModel { get; set; }
    public VerificationOrigination Origination { get; set; }
}
