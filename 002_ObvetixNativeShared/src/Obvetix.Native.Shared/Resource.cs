/*
 * Re-exposes the Android resource designer class under this library's namespace through
 * inheritance.
 */
namespace Obvetix.Native.Shared
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
