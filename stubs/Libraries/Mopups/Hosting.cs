// Stand-in for Mopups (not served): the hosting namespace an app file imports while calling nothing in it.
namespace Mopups.Hosting
{
    public static class AppHostBuilderExtensions
    {
    }
}
