using System.Globalization;
using Microsoft.Maui;
using Obvetix.Native.Converters;
using Obvetix.Native.Core;

namespace Obvetix.Native.Tests.Views;

// The converters the views bind through.
public class ConverterTests
{
    static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

    [Fact]
    public void Bool_converters_negate_and_count()
    {
        var negate = new NegateBoolConverter();
        Assert.Equal(false, negate.Convert(true, typeof(bool), null, Culture));
        Assert.Equal(true, negate.Convert(false, typeof(bool), null, Culture));
        Assert.Equal(true, negate.ConvertBack(false, typeof(bool), null, Culture));

        var binary = new BoolToBinaryConverter();
        Assert.Equal(1, binary.Convert(true, typeof(int), null, Culture));
        Assert.Equal(0, binary.Convert(false, typeof(int), null, Culture));
    }

    [Fact]
    public void A_block_keeps_its_top_corners_round_and_a_card_all_four()
    {
        var corners = new CornerRadiusConverter();
        Assert.Equal(new CornerRadius(12, 12, 0, 0), corners.Convert(true, typeof(CornerRadius), "12", Culture));
        Assert.Equal(new CornerRadius(12), corners.Convert(false, typeof(CornerRadius), "12", Culture));
        Assert.Equal(new CornerRadius(5), corners.Convert(true, typeof(CornerRadius), "round", Culture));
    }

    [Fact]
    public void An_expander_points_up_when_open_and_down_when_closed()
    {
        var icon = new ExpanderIconConverter();
        Assert.Equal(ObveTixIcons.AngleUp, icon.Convert(true, typeof(string), null, Culture));
        Assert.Equal(ObveTixIcons.AngleDown, icon.Convert(false, typeof(string), null, Culture));
    }
}
