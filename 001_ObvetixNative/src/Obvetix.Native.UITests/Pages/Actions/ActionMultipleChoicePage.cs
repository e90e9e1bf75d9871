/*
 * Wires one answer option's views to an option item through property-name bindings, so a tap runs
 * the item's toggle command and the item's flags decide which check or radio indicator shows.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Actions
{
    public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
    {
        // Binds the views of one answer option to its ActionTurfOptionItem.
        private static void BindOptionItem(
            View optionView,
            Label optionLabel,
            View checkSelectedView,
            View checkDeselectedView,
            View radioSelectedView,
            View radioDeselectedView)
        {
            // Bindings name only a path, so they resolve against each view's inherited
            // BindingContext; each call adds another recognizer to the option view.
            var toggleGesture = new TapGestureRecognizer();
            toggleGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ActionTurfOptionItem.ToggleCommand));
            optionView.GestureRecognizers.Add(toggleGesture);

            // Each indicator has its own visibility flag, so the item alone decides which one
            // shows.
            checkSelectedView.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionTurfOptionItem.CheckSelectedVisible));
            checkDeselectedView.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionTurfOptionItem.CheckDeselectedVisible));
            radioSelectedView.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionTurfOptionItem.RadioSelectedVisible));
            radioDeselectedView.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionTurfOptionItem.RadioDeselectedVisible));

            // Binds FormattedText rather than Text, so the label can show styled spans.
            optionLabel.SetBinding(Label.FormattedTextProperty, nameof(ActionTurfOptionItem.FormattedText));
        }
    }
}
