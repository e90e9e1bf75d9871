/*
 * Declares start and end calls for the submit button animation that the view implements.
 */
namespace Obvetix.Native.Pages.Actions.Visuals;

public interface IMaxDiffVisual
{
	void StartSubmitButtonAnimation();
	void EndSubmitButtonAnimation();
}
