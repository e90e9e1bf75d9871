// Stand-in for Mopups (not served): the builder call that sets the popups up (the popup stack needs no setup here).
namespace Mopups.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static Microsoft.Maui.Hosting.MauiAppBuilder ConfigureMopups(this Microsoft.Maui.Hosting.MauiAppBuilder builder) => builder;
    }
}
