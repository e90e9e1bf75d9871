/*
 * Message data naming one AppFeature in its FeatureFlag property.
 */
using Obvetix.Native.Shared;

namespace Obvetix.Native.Core.MessageData
{
	public class FeatureFlagChangedMessage
	{
		public AppFeature FeatureFlag { get; set; }
	}
}
