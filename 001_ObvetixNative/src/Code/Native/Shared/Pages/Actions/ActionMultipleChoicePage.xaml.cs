/*
 * Builds in code the view shown for each answer option of a multiple-choice action: a tappable
 * stack holding a photo area and a row with selection indicators and formatted text. Every binding
 * names a property of ActionMultipleChoiceOptionItem, so the item supplies the commands, the
 * photo, the text and which indicator is visible, and the view keeps no state of its own.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
  /// <summary>
  /// Template for a single answer option, bound to <see cref="ActionMultipleChoiceOptionItem"/>.
  /// </summary>
  internal static DataTemplate OptionTemplate { get; } = new(CreateOptionView);

  /// <summary>
  /// The template calls this factory for each rendered option, so each option gets its own
  /// controls.
  /// </summary>
  private static object CreateOptionView()
  {
    var root = new VerticalStackLayout();

    // Attached to the root, so a tap anywhere on the option, text included, runs the item's toggle
    // command.
    var toggle = new TapGestureRecognizer();
    toggle.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ActionMultipleChoiceOptionItem.ToggleCommand));
    root.GestureRecognizers.Add(toggle);

    var photoArea = new Grid();
    // The photo area, its frame and the enlarge icon each get their own trigger, because a
    // trigger's target type must match the element it is added to.
    photoArea.Triggers.Add(HideWhenNone(typeof(Grid)));

    var photoFrame = new Border();
    photoFrame.Triggers.Add(HideWhenNone(typeof(Border)));

    var photo = new Image { Aspect = Aspect.AspectFill };
    photo.SetBinding(Image.SourceProperty, nameof(ActionMultipleChoiceOptionItem.PhotoSource));
    photoFrame.Content = photo;
    photoArea.Add(photoFrame);

    var enlarge = new Image();
    enlarge.Triggers.Add(HideWhenNone(typeof(Image)));
    var enlargeTap = new TapGestureRecognizer();
    enlargeTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ActionMultipleChoiceOptionItem.EnlargeCommand));
    enlarge.GestureRecognizers.Add(enlargeTap);
    photoArea.Add(enlarge);

    root.Add(photoArea);

    var answerRow = new HorizontalStackLayout();

    // Four indicator images share the slot; their IsVisible bindings let the item choose between
    // check and radio, selected and deselected.
    var checkSelected = new Image();
    checkSelected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.CheckSelectedVisible));
    answerRow.Add(checkSelected);

    var checkDeselected = new Image();
    checkDeselected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.CheckDeselectedVisible));
    answerRow.Add(checkDeselected);

    var radioSelected = new Image();
    radioSelected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.RadioSelectedVisible));
    answerRow.Add(radioSelected);

    var radioDeselected = new Image();
    radioDeselected.SetBinding(VisualElement.IsVisibleProperty, nameof(ActionMultipleChoiceOptionItem.RadioDeselectedVisible));
    answerRow.Add(radioDeselected);

    var text = new Label();
    text.SetBinding(Label.FormattedTextProperty, nameof(ActionMultipleChoiceOptionItem.FormattedText));
    answerRow.Add(text);

    root.Add(answerRow);

    return root;
  }

  /// <summary>
  /// While IsNone is true the setter forces IsVisible to false; once it turns false again, the
  /// setter is removed and the element's previous visibility returns.
  /// </summary>
  private static DataTrigger HideWhenNone(Type targetType)
  {
    var trigger = new DataTrigger(targetType)
    {
      Binding = new Binding(nameof(ActionMultipleChoiceOptionItem.IsNone)),
      Value = true
    };
    trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
    return trigger;
  }
}
