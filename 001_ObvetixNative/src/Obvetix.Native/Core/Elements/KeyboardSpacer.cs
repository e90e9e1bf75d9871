namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// Room kept under an input for the on-screen keyboard. On Android the window itself resizes
    /// for the keyboard (IViewPlatform.ToggleViewResizeWithKeyboard), so the spacer stays empty.
    /// </summary>
    public class KeyboardSpacer : ContentView
    {
    }
}
