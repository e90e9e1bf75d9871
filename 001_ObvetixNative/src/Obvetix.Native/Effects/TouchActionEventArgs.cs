namespace Obvetix.Native.Effects
{
	/// <summary>
	/// The arguments of a <see cref="TouchActionEventHandler"/>; nothing reads a member of them yet.
	/// </summary>
	public class TouchActionEventArgs : EventArgs
	{
	}
}
