/*
 * Adapts the login layout to the on-screen keyboard. The constructor registers the page with its
 * view model as the ILoginVisual, so keyboard changes arrive through OnKeyboardVisibilityChanged.
 * OnAppearing records the second grid row's height, which that handler sets to zero while the
 * keyboard shows and restores afterwards.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Pages
{
    public partial class LoginPage : BaseContentPage<LoginViewModel>, ILoginVisual
    {
        #region PRIVATE PROPERTIES

        /// <summary>
        /// Set in OnAppearing and 0 until then, so an earlier hide event leaves the row collapsed.
        /// </summary>
        double _initialLabelHeight;

        #endregion

        #region CONSTRUCTOR

        public LoginPage(LoginViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
            
            // Lets the view model call back into this page's layout code.
            viewModel.LoginVisual = this;
        }

        #endregion

        #region LIFE CYCLE METHODS

        protected override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();

                _initialLabelHeight = parentGrid.RowDefinitions[1].Height.Value;
            });
        }

        protected override void OnDisappearing()
        {
            ExecuteMethod(nameof(OnDisappearing), () =>
            {
                base.OnDisappearing();

                CloseKeyboard();
            });
        }

        #endregion

        public void OnKeyboardVisibilityChanged(bool isKeyboardVisible)
        {
            ExecuteMethod(nameof(OnKeyboardVisibilityChanged), () =>
            {
                var topRowHeight = 0d;

                if (!isKeyboardVisible)
                {
                    topRowHeight = _initialLabelHeight;
                }

                if (parentGrid.RowDefinitions.Count >= 2)
                {
                    // The row comes back as an absolute length: a captured 120 is restored as 120
                    // units, whatever unit type the row first had.
                    parentGrid.RowDefinitions[1].Height = new GridLength(topRowHeight);
                }

                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    // iOS also hides the whole top half; other platforms only re-measure.
                    topHalfGrid.IsVisible = !isKeyboardVisible;
                }
                else
                {
                    this.InvalidateMeasure();
                }
            });
        }
    }
}
