using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Asks the member to rate the app: opens its page in the store.
    /// </summary>
    public class ObvetixAppRating : BaseClass, IObvetixAppRating
    {
        public ObvetixAppRating() : base(nameof(ObvetixAppRating))
        {
        }

        public void RateApp()
        {
            ExecuteMethodAsync(nameof(RateApp), async () =>
            {
                await Launcher.Default.OpenAsync(new Uri($"market://details?id={AppInfo.Current.PackageName}"));
            }).SafeFireAndForget();
        }
    }
}
