/*
 * Declares a private sealed nested type inside the multiple-choice page that carries no fields or
 * behaviour.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    private sealed class Anchor
    {
        /// <summary>
        /// The constructor body is empty, so creating an instance sets no state.
        /// </summary>
        public Anchor()
        {
        }
    }
}
