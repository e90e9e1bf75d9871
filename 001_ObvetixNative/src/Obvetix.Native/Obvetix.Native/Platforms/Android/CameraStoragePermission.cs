/*
 * Defines a MAUI permission group for the camera plus, on Android releases below API level 33,
 * read and write external storage; every entry is flagged as a runtime permission.
 */
using _Ctap = Obvetix.Native.Core;

namespace Obvetix.Native.Platforms.Android
{
    public class CameraStoragePermission : Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                var permissions = new List<(string androidPermission, bool isRuntime)>
                {
                    (global::Android.Manifest.Permission.Camera, true)
                };
                // From API level 33 up the storage pair is left out, so only the camera is
                // requested.
                if (!System.OperatingSystem.IsAndroidVersionAtLeast(33))
                {
                    permissions.Add((global::Android.Manifest.Permission.ReadExternalStorage, true));
                    permissions.Add((global::Android.Manifest.Permission.WriteExternalStorage, true));
                }
                return permissions.ToArray();
            }
        }
    }
}
