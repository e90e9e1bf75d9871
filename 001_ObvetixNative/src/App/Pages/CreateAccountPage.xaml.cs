using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Extensions.Logging;

namespace Obvetix.Native.Pages
{
    /// <summary>
    /// Code for the "Create account" page, which allows users to sign up with their email. 
    /// </summary>
    public partial class CreateAccountPage : BaseContentPage<CreateAccountViewModel>, ILoginVisual
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateAccountPage"/> class.
        /// </summary>
        public CreateAccountPage()
        {
            // Must run first, because it creates the named elements that the next lines subscribe
            // to.
            InitializeComponent();
            this.CreateAccountWithEmailButton.SetOnPropertyChanged(CreateAccountWithEmailButtonPropertyChanged);
            _ = this.nps!.SetOnPropertyChanged(NpsViewModelPropertyChanged);
        }

        /// <inheritdoc cref="BaseContentPageModel"/>
        public override BaseContentPageModel ContentPageModel
        {
            // When the binding context is not a BaseContentPageModel, each read builds a new model
            // with LogLevel.None that is never stored, so changes made to it are lost.
            get => this.BindingContext is BaseContentPageModel ? (BaseContentPageModel)this.BindingContext : new BaseContentPageModel(LogLevel.None);
            set => this.BindingContext = value;
        }


        /// <summary>
        /// Gets or sets the nav bar.
        /// </summary>
        /// <value>The nav bar.</value>
        public override INativeNavBar? NavBar => this.navBar;

        /// <inheritdoc/>
        public override void SetBackgroundColorManually(Color newColor)
        {
            SetMainBackgroundColor(newColor);
        }

        /// <inheritdoc/>
        public override void SetNavigationBarColorManually(Color newColor)
        {
            // Does nothing when there is no nav bar.
            this?.navBar?.SetBackgroundColor(newColor);
        }
    }
}
