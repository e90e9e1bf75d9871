using Microsoft.Maui.Controls;
using Obvetix.Native.Controls.Cards;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Tests.Views;

// Which template a list shows for each kind of item.
public class TemplateSelectorTests
{
    static DataTemplate T() => new(() => new Label());

    [Fact]
    public void A_profile_info_card_shows_its_title_single_or_multiple_fields()
    {
        var cards = new InfoCardTemplateSelector { TitleTemplate = T(), SingleInfoTemplate = T(), MultiInfoTemplate = T() };
        var container = new CollectionView();
        Assert.Same(cards.TitleTemplate, cards.SelectTemplate(new InfoCardItem { ItemType = InfoItemKind.Title }, container));
        Assert.Same(cards.SingleInfoTemplate, cards.SelectTemplate(new InfoCardItem { ItemType = InfoItemKind.SingleInfoField }, container));
        Assert.Same(cards.MultiInfoTemplate, cards.SelectTemplate(new InfoCardItem { ItemType = InfoItemKind.MultiInfoField }, container));
        Assert.Null(cards.SelectTemplate("not a card", container));
    }
}
