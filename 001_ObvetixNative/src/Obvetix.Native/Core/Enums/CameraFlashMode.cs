/*
 * Camera flash modes from Off through On and Auto to Torch; Off is the default.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum CameraFlashMode
    {
        Off,
        On,
        Auto,
        Torch
    }
}
