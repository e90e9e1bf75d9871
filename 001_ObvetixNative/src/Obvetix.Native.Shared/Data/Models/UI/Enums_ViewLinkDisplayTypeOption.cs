/*
 * Lists the display types for a view link, with None as the default 0 value.
 */
namespace Obvetix.Native.Data.Models.UI
{
	public enum ViewLinkDisplayTypeOption
	{
		None,
		Link,
		Image,
		Text,
		Video
	}
}
