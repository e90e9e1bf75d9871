/*
 * Declares one ApplyChanges hook for a pill modal's visual.
 */
namespace Obvetix.Native.Modals.Challenges;

public interface IPillModalVisual
{
	void ApplyChanges();
}
