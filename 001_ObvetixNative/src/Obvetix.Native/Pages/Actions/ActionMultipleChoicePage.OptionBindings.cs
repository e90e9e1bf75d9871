/*
 * Binds one option row's tap gesture, four check and radio indicators, and title label to
 * properties of the row's item by path. The row's look and its toggle action then follow the
 * item's state without code-behind.
 */
#nullable enable

using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    // Bindings of the option item template; each element's binding context is an ActionMultipleChoiceOptionItem.
    private static void ApplyOptionBindings(
        TapGestureRecognizer toggleGesture,
        VisualElement checkSelected,
        VisualElement checkDeselected,
        VisualElement radioSelected,
        VisualElement radioDeselected,
        Label titleLabel)
    {
        // Each path comes from nameof, so renaming an item property updates these bindings at
        // compile time. A tap runs whatever command the item exposes.
        toggleGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ActionMultipleChoiceOptionItem.ToggleCommand));

        // selected check mark
        checkSelected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.CheckSelectedVisible));
        // unselected check box
        checkDeselected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.CheckDeselectedVisible));
        // selected radio image
        radioSelected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.RadioSelectedVisible));
        // unselected radio image
        radioDeselected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.RadioDeselectedVisible));

        // Binds FormattedText rather than Text, so the item's spans and styling reach the label.
        titleLabel.SetBinding(Label.FormattedTextProperty, nameof(ActionMultipleChoiceOptionItem.FormattedText));
    }
}
