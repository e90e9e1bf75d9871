/*
 * Declares one call for when the search field is focused.
 */
namespace Obvetix.Native.ViewModels.Interfaces;

public interface ISearchVisual
{
	void SearchFieldFocused();
}
