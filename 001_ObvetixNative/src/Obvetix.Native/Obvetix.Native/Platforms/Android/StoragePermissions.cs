/*
 * Defines a MAUI permission group for reading images, picking its Android permissions by OS
 * version each time RequiredPermissions is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Ctap = Obvetix.Native.Core;

namespace Obvetix.Native.Platforms.Android;

public class StoragePermissions : Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission
{
    public override (string androidPermission, bool isRuntime)[] RequiredPermissions
    {
        get
        {
            // API level 33 and above request only ReadMediaImages; older versions request read and
            // write external storage instead, all as runtime permissions.
            if (OperatingSystem.IsAndroidVersionAtLeast(33))
                return new List<(string androidPermission, bool isRuntime)>
                {
                    (global::Android.Manifest.Permission.ReadMediaImages, true)
                }.ToArray();
            else
                return new List<(string androidPermission, bool isRuntime)>
                {
                    (global::Android.Manifest.Permission.ReadExternalStorage, true),
                    (global::Android.Manifest.Permission.WriteExternalStorage, true)
                }.ToArray();
        }
    }
}
