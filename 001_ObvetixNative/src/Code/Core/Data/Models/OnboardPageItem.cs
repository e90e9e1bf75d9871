using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Data.Models.UI
{
    public class OnboardPageItem : PropertyClass
    {
        public string ImageSource { get; set; }

        public string TitleText { get; set; }

        public string BodyText { get; set; }

        /// <summary>
        /// Has Top Image
        /// </summary>
        /// <value><c>true</c> if an image source is set; otherwise, <c>false</c>.</value>
        public bool HasTopImage
        {
            // Whitespace-only ImageSource still counts as an image, since only null and empty are
            // rejected.
            get => !string.IsNullOrEmpty(ImageSource);
        }
    }
}
