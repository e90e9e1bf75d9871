using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Redeem;

public class RewardHistoryListTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate DefaultTemplate { get; set; }
    public DataTemplate NonCompleteTemplate { get; set; }
    public DataTemplate ListUpdatingTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(
        object item,
        BindableObject container
    )
    {
        return ExecuteFunction(
            nameof(OnSelectTemplate),
            () =>
            {
                if (item is RedeemStatusCard card)
                {
                    return card.IsLoadingElement ? ListUpdatingTemplate : NonCompleteTemplate;
                }

                return DefaultTemplate;
            },
            null,
            false
        );
    }
}
