// Stand-in for the _Microsoft.Android.Resource.Designer assembly that the Android build generates
// from a project's resources; each project's Resource class derives from it.
namespace _Microsoft.Android.Resource.Designer
{
    public class Resource
    {
    }
}
