/*
 * Pairs an image path with formatted text for one multiple-choice option.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Data.Models.UI
{
    public class MultipleChoiceImageItem
    {
        public string PhotoSource { get; set; }

        public FormattedString FormattedText { get; set; }
    }
}
