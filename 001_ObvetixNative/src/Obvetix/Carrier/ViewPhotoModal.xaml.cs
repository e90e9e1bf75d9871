/*
 * Shows a photo in a popup page and toggles a web view or an error label through two commands.
 * Each command runs its UI change on the main thread through ExecuteMethodOnMainThread and records
 * in _imageLoaded whether the image succeeded. OnAppearing reads that flag before calling
 * ImageLoaded. A back-button press starts the view model's close without awaiting it, then defers
 * to the base handling.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
namespace Obvetix.Native.Modals;
public partial class ViewPhotoModal : BasePopupPage<ViewPhotoModalViewModel>
{
    /// <summary>
    /// Set to true by ImageLoaded and to false by ImageError; OnAppearing reads it.
    /// </summary>
    private bool _imageLoaded;
    private string _htmlImageSource;
    private Command _imageLoadedCommand;
    private Command _imageErrorCommand;

    public ViewPhotoModal(ViewPhotoModalViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    public string HtmlImageSource
    {
        get => _htmlImageSource;
        // The setter goes through SetProperty, so bindings are notified of the change.
        protected set => SetProperty(ref _htmlImageSource, value);
    }

    /// <summary>
    /// The command is created on first access and then cached, so every binding gets the same
    /// instance.
    /// </summary>
    public Command ImageLoadedCommand => _imageLoadedCommand ?? (_imageLoadedCommand = new Command(ImageLoaded));

    protected void ImageLoaded()
    {
        ExecuteMethodOnMainThread(
            nameof(ImageLoaded),
            () =>
            {
                _imageLoaded = true;
                imageWebView.IsVisible = true;
            },
            null
        );
    }

    public Command ImageErrorCommand => _imageErrorCommand ?? (_imageErrorCommand = new Command(ImageError));

    protected void ImageError()
    {
        ExecuteMethodOnMainThread(
            nameof(ImageError),
            () => 
            {
                errorLabel.IsVisible = true;
                _imageLoaded = false;
            },
            null);
    }

    protected void StartAnimation()
    {
        ExecuteMethodOnMainThread(
            nameof(StartAnimation),
            () =>
            {
            },
            null
        );
    }

    private void OnStartingAnimationFinished(object sender, EventArgs e)
    {
        ExecuteMethodOnMainThread(
            nameof(OnStartingAnimationFinished),
            () =>
            {
            },
            null
        );
    }

    protected override void OnAppearing()
    {
        base.ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();
            if (!_imageLoaded)
            {
                StartAnimation();
            }
            
            ImageLoaded();
        }, null, false);
    }

    protected override bool OnBackButtonPressed()
    {
        return base.ExecuteFunction<bool>(nameof(OnBackButtonPressed), () =>
        {
            // The close runs without being awaited, so the base result is returned at once.
            ViewModel.CloseModalAsync().SafeFireAndForget();
            return base.OnBackButtonPressed();
        }, null, false);
    }
}
