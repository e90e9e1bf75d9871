/*
 * Camera choice of default, front, back or external; Default is the zero value.
 */
namespace Obvetix.Native.Core.Enums
{
    public enum CameraOptions
    {
        Default,
        Front,
        Back,
        External
    }
}
