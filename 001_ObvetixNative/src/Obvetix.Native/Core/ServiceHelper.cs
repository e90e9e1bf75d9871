using Microsoft.Extensions.DependencyInjection;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Gives access to the app's registered services outside of constructor injection.
    /// </summary>
    public static class ServiceHelper
    {
        /// <summary>
        /// The app's service provider, set once the MauiApp is built.
        /// </summary>
        public static IServiceProvider Current { get; set; }

        public static T GetService<T>() => Current is null ? default : Current.GetService<T>();
    }
}
