/*
 * Lets the view model ask the image choice view to scroll to an option by its position.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface IImageChoiceVisual
{
	void ScrollToItem(int optionPosition);
}
