using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;

namespace Obvetix.Native
{
    // The member of the app's Application that the data layer reaches (MissionSlimEx):
    // the rest of MainApp comes with the start (App.xaml, pages, navigation).
    public partial class MainApp : Application
    {
        public IObvetixApplication ObvetixApplication => ServiceHelper.GetService<IObvetixApplication>();
    }
}
