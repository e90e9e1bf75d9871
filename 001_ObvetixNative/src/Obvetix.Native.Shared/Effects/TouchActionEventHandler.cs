namespace Obvetix.Native.Effects
{
	/// <summary>
	/// Represents a method that will handle a <see cref="TouchActionType"/> event.
	/// </summary>
	public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
