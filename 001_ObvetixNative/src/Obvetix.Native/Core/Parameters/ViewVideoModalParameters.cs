/*
 * Modal parameters carrying only the local file path of the video.
 */
namespace Obvetix.Native.Core.Parameters
{
	public class ViewVideoModalParameters
	{
		public string VideoFilePath { get; set; }
	}
}
