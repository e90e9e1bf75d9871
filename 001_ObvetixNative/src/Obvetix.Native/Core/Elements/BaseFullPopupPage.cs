namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// A popup that covers the whole screen, bound to its view model.
    /// </summary>
    public abstract class BaseFullPopupPage<TViewModel> : BasePopupPage<TViewModel> where TViewModel : class
    {
        protected BaseFullPopupPage()
        {
        }

        protected BaseFullPopupPage(TViewModel viewModel) : base(viewModel)
        {
        }
    }
}
