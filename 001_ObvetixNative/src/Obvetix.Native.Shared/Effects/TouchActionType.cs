namespace Obvetix.Native.Effects
{
	/// <summary>
	/// Describes the possible touch actions that can be triggered by Behaviors.
	/// </summary>
	public enum TouchActionType
	{
		/// <summary>
		/// Values are pinned explicitly, so reordering the members keeps their numbers.
		/// </summary>
		Entered = 0,
		Pressed = 1,
		Moved = 2,
		Released = 3,
		Exited = 4,
		Cancelled = 5
	}
}
