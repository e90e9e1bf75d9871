/*
 * Camera capture modes; Default is zero and so is the unset value.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum CameraCaptureMode
    {
        Default,
        Photo,
        Video
    }
}
