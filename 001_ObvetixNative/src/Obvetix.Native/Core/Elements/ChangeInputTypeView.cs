namespace Obvetix.Native.Core.Elements;

/// <summary>
/// The place beside a max-diff question for the button that changes how answers are entered.
/// </summary>
public class ChangeInputTypeView : ContentView
{
}
