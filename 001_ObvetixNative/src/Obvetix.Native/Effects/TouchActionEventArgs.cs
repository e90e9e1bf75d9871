namespace Obvetix.Native.Effects
{
	/// <summary>
	/// The arguments of a <see cref="TouchActionEventHandler"/>.
	/// </summary>
	public class TouchActionEventArgs : EventArgs
	{
	}
}
