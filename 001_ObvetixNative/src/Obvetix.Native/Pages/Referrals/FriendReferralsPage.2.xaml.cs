using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Menu;

namespace Obvetix.Native.Pages.Referrals;

public partial class FriendReferralsPage : BaseContentPage<FriendReferralsViewModel>
{
}
