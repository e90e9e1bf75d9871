namespace Obvetix.Native.ViewModels.Interfaces;

public interface IRewardRedemptionListPageVisual : ILoadingVisual
{
}
