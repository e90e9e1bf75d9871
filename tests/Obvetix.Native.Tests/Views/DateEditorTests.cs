using Microsoft.Maui.ApplicationModel;
using Obvetix.Native.Pages.Actions;
using Obvetix.Native.Tests.Jobs;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Tests.Views;

// The date field of the date-picker action: the page offers to submit only a date the field hands on,
// and the field hands on only a whole date inside the range the view model allows.
public class DateEditorTests
{
    [Fact]
    public async Task The_date_field_hands_on_only_a_real_date_within_the_allowed_range()
    {
        using var device = Host.Start();
        ActionDatePickerViewModel vm = null!;
        await MainThread.InvokeOnMainThreadAsync(() =>
        {
            vm = new ActionDatePickerViewModel { DateMin = DateTime.Now.AddYears(-100), DateMax = DateTime.Now };
            return device.Window.Page!.Navigation.PushModalAsync(new ActionDatePickerPage(vm));
        });
        device.WaitIdle();
        var submit = "#MultipleChoiceQuestionPage_SubmitButton";
        Assert.DoesNotContain("required", device.Screen());

        device.Type("MM", "3");
        device.Type("DD", "14");
        Assert.Null(vm.Date);
        device.Type("YYYY", "1990");
        Assert.Equal(new DateTime(1990, 3, 14), vm.Date);
        Assert.True(vm.IsDateValid);
        Assert.Contains(submit, device.Screen());

        device.Type("1990", "1890");
        Assert.Null(vm.Date);
        Assert.False(vm.IsDateValid);
        Assert.DoesNotContain(submit, device.Screen());
        var screen = device.Screen();
        Assert.Contains(new[] { "too far in the past", "a later date", "too early", "more recent", "before the earliest" }, screen.Contains);

        device.Type("1890", (DateTime.Now.Year + 1).ToString());
        Assert.Null(vm.Date);
        Assert.DoesNotContain(submit, device.Screen());

        device.Type("03", "02");
        device.Type("14", "30");
        device.Type((DateTime.Now.Year + 1).ToString(), "2001");
        Assert.Null(vm.Date);
        Assert.Contains("Please enter a valid date", device.Screen());

        device.Type("30", "28");
        Assert.Equal(new DateTime(2001, 2, 28), vm.Date);
        Assert.Contains(submit, device.Screen());
        Assert.Empty(device.Crashes);
    }
}
