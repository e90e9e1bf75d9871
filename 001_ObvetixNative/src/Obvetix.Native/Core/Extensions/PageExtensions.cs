using Obvetix.Native.ViewModels;

namespace Obvetix.Native.Core
{
    public static class PageExtensions
    {
        /// <summary>
        /// The page the application's window shows.
        /// </summary>
        public static Page GetMainPage(this Application application)
        {
            return application?.Windows.FirstOrDefault()?.Page;
        }

        /// <summary>
        /// Gets the view model of the page shown.
        /// </summary>
        public static BaseViewModel GetBindingContextAsBaseViewModel(this Page page)
        {
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                page = modal;

            page = page switch
            {
                Shell shell => shell.CurrentPage,
                NavigationPage navigationPage => navigationPage.CurrentPage,
                _ => page
            };

            return page?.BindingContext as BaseViewModel;
        }
    }
}
