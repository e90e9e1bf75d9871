namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// Room under an input for the keyboard; empty on Android, where the window resizes.
    /// </summary>
    public class KeyboardSpacer : ContentView
    {
    }
}
