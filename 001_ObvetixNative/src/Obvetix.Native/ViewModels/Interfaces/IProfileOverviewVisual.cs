namespace Obvetix.Native.ViewModels.Interfaces;

public interface IProfileOverviewVisual : ILoadingVisual
{
}
