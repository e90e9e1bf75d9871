namespace Obvetix.Native.Core.Utilities;

public static class KeyboardUtility
{
    // Hides the soft keyboard: the view that has the focus in the activity in front gives it up.
    public static void HideKeyboard() => CoreUtility.ExecuteMethod($"{nameof(KeyboardUtility)}.{nameof(HideKeyboard)}", () =>
    {
        Platform.CurrentActivity?.CurrentFocus?.ClearFocus();
    });
}
