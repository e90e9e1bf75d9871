using System.Text;

namespace Obvetix.Native.ViewModels
{
    /// <summary>
    /// Turns the light markdown of mission texts (**bold**, *italic* or _italic_) into a formatted string.
    /// </summary>
    public static class TextProcessor
    {
        public static FormattedString? ParseMarkDown(double fontSize = 16, string question = "", Style? style = null, double lineHeight = 1d)
        {
            if (question == null)
                return null;

            var formatted = new FormattedString();
            var text = new StringBuilder();
            bool bold = false;
            bool italic = false;

            void Flush()
            {
                if (text.Length == 0)
                    return;

                var span = new Span
                {
                    Text = text.ToString(),
                    FontSize = fontSize,
                    LineHeight = lineHeight,
                    FontAttributes = (bold ? FontAttributes.Bold : FontAttributes.None) | (italic ? FontAttributes.Italic : FontAttributes.None),
                };
                if (style != null)
                    span.Style = style;

                formatted.Spans.Add(span);
                text.Clear();
            }

            for (int i = 0; i < question.Length; i++)
            {
                char c = question[i];
                if (c == '*' && i + 1 < question.Length && question[i + 1] == '*')
                {
                    Flush();
                    bold = !bold;
                    i++;
                }
                else if ((c == '*' || c == '_') && IsItalicMark(question, i, italic))
                {
                    Flush();
                    italic = !italic;
                }
                else
                {
                    text.Append(c);
                }
            }

            Flush();
            return formatted;
        }

        // a single * or _ opens italics only when it is closed later, and an _ inside a word is plain text
        private static bool IsItalicMark(string text, int index, bool italic)
        {
            char mark = text[index];
            if (mark == '_' && index > 0 && index + 1 < text.Length && char.IsLetterOrDigit(text[index - 1]) && char.IsLetterOrDigit(text[index + 1]))
                return false;

            return italic || text.IndexOf(mark, index + 1) >= 0;
        }
    }
}
