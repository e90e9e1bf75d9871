/*
 * Declares what the custom grid view does for its view model: scroll asynchronously to a row item,
 * and start or end the submit button animation.
 */
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions.Visuals;

public interface ICustomGridVisual
{
	Task ScrollToRowItemAsync(ActionCustomGridItem rowItem);

	void StartSubmitButtonAnimation();
	void EndSubmitButtonAnimation();
}
