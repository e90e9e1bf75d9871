/*
 * Drives the page for an ActionDropDownViewModel by showing or hiding two animation views as the
 * view model's IsSubmitting changes, and by fading out an overlay each time the page appears. The
 * page listens to the view model's PropertyChanged only while visible. Pressing back asks the view
 * model to cancel instead of leaving the page.
 */
using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions
{

    public partial class ActionDropDownPage : Obvetix.Native.Core.Elements.BaseContentPage<Obvetix.Native.ViewModels.Actions.ActionDropDownViewModel>
    {
        public ActionDropDownPage(ActionDropDownViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            ExecuteMethodOnMainThreadAsync(nameof(OnAppearing), async () =>
            {
                base.OnAppearing();

                // Removing before adding keeps one subscription when OnAppearing runs more than
                // once.
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;

                if (vwOverlay.IsVisible)
                {
                    // Fades the overlay out over 250 ms, then hides it so it stops covering the
                    // page.
                    await vwOverlay.FadeTo(0, 250, Easing.Linear);
                    vwOverlay.IsVisible = false;
                }
            });
        }

		protected override void OnDisappearing() 
		{
			ExecuteMethod(nameof(OnDisappearing), () =>
			{
				base.OnDisappearing();

				ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
			});
		}

		void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args) 
		{
			ExecuteMethod(nameof(ViewModel_PropertyChanged), () =>
			{
				if (args.PropertyName == nameof(ViewModel.IsSubmitting))
                {
                    // Submitting first shows only the start animation; the progress animation
                    // appears when it finishes, in animStart_OnFinish.
                    if (ViewModel.IsSubmitting)
                    {
                        animProgress.IsVisible = false;
                        animStart.IsVisible = true;
                    }
                    else
                    {
                        animProgress.IsVisible = false;
                        animStart.IsVisible = false;
                    }
                }
			});
		}

		protected override bool OnBackButtonPressed()
        {
           return ExecuteFunction<bool>(nameof(OnBackButtonPressed), () =>
           {
               // Cancellation runs without being awaited; returning true consumes the press, so
               // the system does not navigate back.
               ViewModel.CancelAsync().SafeFireAndForget();
               return true;
           });
        }

        void animStart_OnFinish(object sender, System.EventArgs e)
        {
            ExecuteMethod(nameof(animStart_OnFinish), () =>
            {
                // If submitting ended before the start animation finished, no swap to the progress
                // view happens.
                if (ViewModel.IsSubmitting)
                {
                    // The handler detaches itself, so later completions of animStart no longer
                    // swap the views.
                    animStart.AnimationCompleted -= animStart_OnFinish;
                    animStart.IsVisible = false;
                    animProgress.IsVisible = true;
                }
            });
        }
    }
}
