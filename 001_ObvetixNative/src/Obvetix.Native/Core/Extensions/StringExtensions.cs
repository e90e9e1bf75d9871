using System.Net;

namespace Obvetix.Native.Core
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text with its first letter in upper case ("female" gives "Female").
        /// </summary>
        public static string UppercaseFirst(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            return char.ToUpper(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// A web page that shows the image at the URL, as wide as the view.
        /// </summary>
        public static string ToHtmlImageSource(this string url)
        {
            return $"<html><body style=\"margin:0\"><img src=\"{WebUtility.HtmlEncode(url)}\" style=\"width:100%\"/></body></html>";
        }
    }
}
