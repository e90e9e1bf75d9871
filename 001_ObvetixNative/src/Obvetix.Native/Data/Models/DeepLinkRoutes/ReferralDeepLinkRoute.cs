using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

/// <summary>
/// A friend's invite link (referral): the code the sign-up sends as its referral token.
/// </summary>
public class ReferralDeepLinkRoute : DeepLinkRoute
{
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		CoreUtility.ExecuteMethod("ReferralDeepLinkRoute.ProcessRouteAsync", () =>
		{
			if (API.Application.Data.Database.GetUser() is null)
			{
				//save the referral code then send it with the sign-up
				AppPreferencesUtility.SetReferralToken(data);
			}
		});
		return Task.CompletedTask;
	}
}
