using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Obvetix.Native.Behaviors;
using Obvetix.Native.Core.Triggers;

namespace Obvetix.Native.Tests.Views;

// The behaviors the forms and cards attach.
public class BehaviorTests
{
    [Fact]
    public void A_decimal_entry_refuses_a_third_decimal_and_pads_to_two_when_left()
    {
        var entry = new Entry();
        entry.Behaviors.Add(new DecimalDigitsBehavior(2));
        entry.Focus();
        entry.Text = "12.3";
        entry.Text = "12.34";
        entry.Text = "12.345";
        Assert.Equal("12.34", entry.Text);
        entry.Text = "10";
        entry.Unfocus();
        Assert.Equal("10.00", entry.Text);
    }

    [Fact]
    public void A_whole_number_entry_refuses_anything_but_digits()
    {
        var entry = new Entry();
        entry.Behaviors.Add(new DecimalDigitsBehavior(0));
        entry.Text = "42";
        entry.Text = "42.5";
        Assert.Equal("42", entry.Text);
        entry.Text = "42a";
        Assert.Equal("42", entry.Text);
    }

    [Fact]
    public void A_layout_is_clipped_to_its_rounded_corners_when_it_is_sized()
    {
        var grid = new Grid();
        grid.Behaviors.Add(new LayoutRoundedCornersBehavior { LayoutCornerRadius = new CornerRadius(8) });
        grid.WidthRequest = 100;
        grid.HeightRequest = 40;
        var clip = Assert.IsType<RoundRectangleGeometry>(grid.Clip);
        Assert.Equal(new CornerRadius(8), clip.CornerRadius);
        Assert.Equal(new Rect(0, 0, 100, 40), clip.Rect);
    }

    [Fact]
    public void An_arrow_turns_to_its_angle_when_its_trigger_enters()
    {
        var state = new Switch();
        var arrow = new Label { BindingContext = state };
        var trigger = new DataTrigger(typeof(Label)) { Binding = new Binding(nameof(Switch.IsToggled)), Value = true };
        trigger.EnterActions.Add(new RotationAnimationTrigger { DegreePostion = 180 });
        trigger.ExitActions.Add(new RotationAnimationTrigger { DegreePostion = 0 });
        arrow.Triggers.Add(trigger);
        Assert.Equal(0, arrow.Rotation);
        state.IsToggled = true;
        Assert.Equal(180, arrow.Rotation);
        state.IsToggled = false;
        Assert.Equal(0, arrow.Rotation);
    }
}
