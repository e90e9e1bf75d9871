using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native.Core.Parameters
{
    /// <summary>
    /// Parameters for the web page.
    /// </summary>
    public class WebPageParameters : IPageParameters
    {
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets the analytics name of the page. If not set the current <see cref="BaseViewModel.AnalyticsPageName"/> will be used.
        /// </summary>
        public string AnalyticsPageName { get; set; }

        /// <summary>
        /// Gets or sets the close function.
        /// </summary>
        public Func<Task>? CloseFunc { get; set; }

        /// <summary>
        /// Determines whether this instance has close function.
        /// </summary>
        /// <returns></returns>
        public bool HasCloseFunc() => this.CloseFunc != null;

        /// <summary>
        /// Invokes the close function.
        /// </summary>
        /// <returns></returns>
        public Task InvokeCloseFunc() => this.CloseFunc!();

    }
}
