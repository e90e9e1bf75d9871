/*
 * Handles a promotion deep link: if no user is stored in the local database, it saves the link
 * data as the promotion token and navigates to account creation; with a stored user it does
 * nothing.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Pages;
using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Data.Models.DeepLinkRoutes;

public class PromotionDeepLinkRoute : DeepLinkRoute
{
	public override Task ProcessRouteAsync(string data, BaseViewModel currentViewModel)
	{
		return CoreUtility.ExecuteMethodOnUIAsync("PromotionDeepLinkRoute.ProcessRouteAsync", async () =>
		{
			if (API.Application.Data.Database.GetUser() is null)
			{
				//save the promotional code then use it later when we validate
				AppPreferencesUtility.SetPromotionToken(data);

				// The flag picks the sign-up screen: the create-account page directly, or the
				// login page with IsNewUser set.
				if (currentViewModel.IsSmsPriorToProfileEnabled)
				{
					await currentViewModel.Navigation.GoToAsync<CreateAccountPage>(animated: true);
				}
				else
				{
					var createAccountParams = new LoginPageParameters { IsNewUser = true };
					await currentViewModel.Navigation.GoToAsync<LoginPage, LoginPageParameters>(createAccountParams);
				}
			}
		});
	}
}
