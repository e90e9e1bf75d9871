using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Obvetix.Native.Tests.Jobs;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Tests;

// The answering screens' own rules: how many choices a multiple selection keeps, what a rank given twice
// does, one most and one least per max-diff set. Each screen is opened as the member would; its view model is asked.
public class ActionRulesTests
{
    static T ShownViewModel<T>(TextDevice device) where T : class
    {
        Page page = device.Window.ModalStack.LastOrDefault() ?? device.Window.Page;
        while (page is Shell { CurrentPage: { } shown } ? (page = shown) != null : page is NavigationPage { CurrentPage: { } top } && (page = top) != null) { }
        return page.BindingContext as T ?? (T)(object)((ParentActionViewModel)page.BindingContext).ActionViewModel;
    }

    static void OnMainThread(TextDevice device, Action action)
    {
        MainThread.InvokeOnMainThreadAsync(action).Wait();
        device.WaitIdle();
    }

    [Fact]
    public void A_multiple_selection_drops_its_earliest_choice_past_the_limit_and_none_of_these_stands_alone()
    {
        using var device = ActionJobTests.OpenSnackFavoritesSurvey();
        ActionJobTests.RateTheFlavors(device);
        ActionJobTests.RankTheFlavors(device, "Salted", "Barbecue", "Sour cream", "Cheddar");
        device.Tap("Submit");
        device.Wait(TimeSpan.FromSeconds(3));
        var viewModel = ShownViewModel<ActionMultipleChoiceViewModel>(device);
        string[] Chosen() => viewModel.MultipleChoiceOptions.Where(x => x.Selected).Select(x => x.Option.answer_text).ToArray();

        foreach (var service in new[] { "VideoFlix", "StreamPlus", "TubeMax", "ShowBox" })
            device.Tap(service);
        Assert.Equal(new[] { "StreamPlus", "TubeMax", "ShowBox" }, Chosen());

        device.Tap("None of these");
        Assert.Equal(new[] { "None of these" }, Chosen());

        device.Tap("VideoFlix");
        Assert.Equal(new[] { "VideoFlix" }, Chosen());
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_rank_given_to_a_second_item_is_taken_from_the_first_which_must_be_ranked_again()
    {
        using var device = ActionJobTests.OpenSnackFavoritesSurvey();
        ActionJobTests.RateTheFlavors(device);
        var viewModel = ShownViewModel<ActionGridRankViewModel>(device);
        void Rank(string flavor, string rank) => OnMainThread(device, () =>
        {
            viewModel.ShowValueSelector(viewModel.Items.First(x => x.GridRow?.answer_text == flavor));
            viewModel.SelectValue(viewModel.Values.First(x => x.Text == rank));
        });
        string RankOf(string flavor) => viewModel.Items.First(x => x.GridRow?.answer_text == flavor).SelectedRankText;

        Rank("Salted", "1");
        Rank("Barbecue", "2");
        Rank("Sour cream", "3");
        Rank("Cheddar", "4");
        Assert.True(viewModel.InputValid);

        Rank("Cheddar", "1");
        Assert.Equal("1", RankOf("Cheddar"));
        Assert.True(string.IsNullOrEmpty(RankOf("Salted")));
        Assert.False(viewModel.InputValid);

        Rank("Salted", "4");
        Assert.True(viewModel.InputValid);
        Assert.Empty(device.Crashes);
    }

    [Fact]
    public void A_max_diff_set_has_one_most_and_one_least_and_never_both_on_one_item()
    {
        using var device = Host.LogInAsDemo();
        device.Tap("+30");
        device.Wait(TimeSpan.FromSeconds(2));
        device.Tap("SurveyStartPage_StartButton");
        device.Wait(TimeSpan.FromSeconds(3));
        var viewModel = ShownViewModel<ActionMaxDiffViewModel>(device);
        void Least(int row) => OnMainThread(device, () => viewModel.OnLowSelected(viewModel.Rows[row].Columns.First(x => x.IsLowSelection)));
        void Most(int row) => OnMainThread(device, () => viewModel.OnHighSelected(viewModel.Rows[row].Columns.First(x => !x.IsLowSelection)));
        string Picks() => string.Join(" ", viewModel.Rows.Select(r =>
            (r.Columns.First(x => x.IsLowSelection).IsSelected ? "L" : "-") + (r.Columns.First(x => !x.IsLowSelection).IsSelected ? "M" : "-")));

        Least(0);
        Most(0);
        Assert.Equal("-M -- -- --", Picks());
        Assert.False(viewModel.InputValid);

        Least(1);
        Least(2);
        Most(3);
        Assert.Equal("-- -- L- -M", Picks());
        Assert.True(viewModel.InputValid);
        Assert.Empty(device.Crashes);
    }
}
