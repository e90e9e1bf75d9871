namespace Obvetix.Native.UITests.Data;

public static partial class Automation
{
    public static string VerificationBanner_Fragment => nameof(VerificationBanner_Fragment);
    public static string InProgressFragment_GetVerifiedButton => nameof(InProgressFragment_GetVerifiedButton);
    public static string CreditsPage => nameof(CreditsPage);
}
