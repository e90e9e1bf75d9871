using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native
{
    public partial class MainApp : Application
    {
        /// <summary>
        /// Gets the Obvetix application.
        /// </summary>
        public IObvetixApplication ObvetixApplication => ServiceHelper.GetService<IObvetixApplication>();
    }
}
