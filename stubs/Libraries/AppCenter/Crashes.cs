// Stand-in for Microsoft.AppCenter.Crashes (not served): the app's files import the namespace and call nothing in it.
namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
