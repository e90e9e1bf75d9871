using _Ctap = Obvetix.Native.Core;

namespace Obvetix.Native.Platforms.Android
{
    public class CameraStoragePermission : Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get => new List<(string androidPermission, bool isRuntime)>
            {
                (global::Android.Manifest.Permission.Camera, true),
                (global::Android.Manifest.Permission.ReadExternalStorage, true),
                (global::Android.Manifest.Permission.WriteExternalStorage, true)
            }.ToArray();
        }
    }
}
