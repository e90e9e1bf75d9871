/*
 * Page that shows a multiple-choice action. It builds its XAML, takes its background colour from a
 * dynamic resource, and gets its view model from ActionMultipleChoiceViewModel.GetInstance. That
 * view model becomes the binding context, and the page's own bindable properties are bound to its
 * members by name, so the view model drives the header, prompt, inline media and preroll state.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages.Actions
{
    public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
    {
        /// <summary>
        /// View model instance kept by the page; it is also the binding context that every Bind
        /// call below resolves against.
        /// </summary>
        ActionMultipleChoiceViewModel _vm;

        public ActionMultipleChoicePage()
        {
            InitializeComponent();

            // A dynamic resource is looked up by key, so the background follows the resource and
            // changes if it is replaced at runtime.
            this.SetDynamicResource(BackgroundColorProperty, "DefaultBackgroundColor");

            _vm = ActionMultipleChoiceViewModel.GetInstance();

            BindingContext = _vm;

            // These bindings name no source, so each path is read from BindingContext. nameof
            // keeps the paths in step if view model members are renamed.
            this.Bind(ActionColorProperty, nameof(ActionMultipleChoiceViewModel.ActionColor));
            this.Bind(HeaderFormattedTextProperty, nameof(ActionMultipleChoiceViewModel.HeaderFormattedText));
            this.Bind(HasInlineMediaProperty, nameof(ActionMultipleChoiceViewModel.HasInlineMedia));
            this.Bind(InlineMediaSourceHeightProperty, nameof(ActionMultipleChoiceViewModel.InlineMediaSourceHeight));
            this.Bind(HasInlineMediaErrorProperty, nameof(ActionMultipleChoiceViewModel.HasInlineMediaError));
            this.Bind(IsLoadingInlineMediaProperty, nameof(ActionMultipleChoiceViewModel.IsLoadingInlineMedia));
            this.Bind(InlineMediaLabelTextProperty, nameof(ActionMultipleChoiceViewModel.InlineMediaLabelText));
            this.Bind(InlineMediaSourceProperty, nameof(ActionMultipleChoiceViewModel.InlineMediaSource));
            this.Bind(InlineMediaSourceHeightProperty, nameof(ActionMultipleChoiceViewModel.InlineMediaSourceHeight));
            // Command properties are bound like values, so the page holds the view model's own
            // command objects.
            this.Bind(ApplyInlineMediaErrorStateCommandProperty, nameof(ActionMultipleChoiceViewModel.ApplyInlineMediaErrorStateCommand));
            this.Bind(OnInlineMediaLoadFinishedCommandProperty, nameof(ActionMultipleChoiceViewModel.OnInlineMediaLoadFinishedCommand));
            this.Bind(HasInlineMediaLoadedSuccessfullyProperty, nameof(ActionMultipleChoiceViewModel.HasInlineMediaLoadedSuccessfully));
            this.Bind(PrerollTappedCommandProperty, nameof(ActionMultipleChoiceViewModel.PrerollTappedCommand));
            this.Bind(PrerollDisplayTypeProperty, nameof(ActionMultipleChoiceViewModel.PrerollDisplayType));
            this.Bind(PrerollTappedCommandProperty, nameof(ActionMultipleChoiceViewModel.PrerollTappedCommand));
            this.Bind(IsPrerollVisibleProperty, nameof(ActionMultipleChoiceViewModel.IsPrerollVisible));
            this.Bind(PromptFormattedTextProperty, nameof(ActionMultipleChoiceViewModel.PromptFormattedText));
        }
    }
}
