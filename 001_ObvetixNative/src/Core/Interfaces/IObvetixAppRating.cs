namespace Obvetix.Native.Core.Interfaces;

/// <summary>
/// Interface to handle interaction with platform-specific in-app review APIs.
/// </summary>
public interface IObvetixAppRating
{
	/// <summary>
	/// Method to request the rating flow, and track it in analytics.
	/// </summary>
	void RateApp();
}
