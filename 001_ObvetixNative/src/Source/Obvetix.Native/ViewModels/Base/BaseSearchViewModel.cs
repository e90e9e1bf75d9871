/*
 * Drives a search box in which each change to SearchText cancels the running search and, for
 * non-blank text, starts a new one through the subclass's SearchAsync with a fresh cancellation
 * token. StartSearchAsync, ClearSearch and the lifecycle methods share one CancellationTokenSource
 * that OnInit creates, so OnInit has to run before the text changes or the search is cleared. A
 * search that finishes without reporting cancellation raises IsShowingSearchResults. ClearSearch
 * lowers that flag, empties the text and calls the PerformSearchClear hook.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.ViewModels;

public abstract class BaseSearchViewModel<TSearchItem> : BaseViewModel
{
    #region Fields

    /// <summary>
    /// Replaced for each non-blank search, so a later keystroke cancels only the search still
    /// running.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;
    private bool _isShowingSearchResults;
    private string _searchText;
    private string _searchResultsDisplay;

    private Command _clearSearchCommand;
    private Command _sendAnalyticsForSearchCommand;
    private Command _searchFieldFocusedCommand;

    #endregion

    #region Constructors

    protected BaseSearchViewModel(INavigation navigation, string trackPrefix) : base(trackPrefix, navigation, true)
    {
    }

    protected BaseSearchViewModel()
    {
        //Needed to bypass ServiceHelper.GetService<INavigationService>(); which will not work in UI Unit test
        //And so we can test this ViewModel there
    }

    #endregion

    #region Public Abstract Methods

    public abstract Task<bool> SearchAsync(CancellationToken token);

    #endregion

    #region UI Bound Properties

    public string Text_Search_Results_Format => API.Language.Localize(
        I18NTokenSection.rewards,
        I18NToken.Redeem_Search_Results_Format,
        "{0} results for \"{1}\"");

    public ISearchVisual SearchVisual { get; set; }

    public bool IsShowingSearchResults
    {
        get => _isShowingSearchResults;
        set => SetProperty(ref _isShowingSearchResults, value);
    }

    public string SearchText
    {
        get => _searchText;
        set
        {
            // Only a real change starts a search, and its task is discarded so the setter returns
            // at once; overlapping searches are settled by cancelling the older one rather than by
            // awaiting it.
            if (SetProperty(ref _searchText, value))
            {
                _ = StartSearchAsync();
            }
        }
    }

    public string SearchResultsDisplay
    {
        get => _searchResultsDisplay;
        set => SetProperty(ref _searchResultsDisplay, value);
    }

    private ObservableCollection<TSearchItem> _searchItems = new();

    public ObservableCollection<TSearchItem> SearchItems
    {
        get => _searchItems;
        set => SetProperty(ref _searchItems, value);
    }

    /// <summary>
    /// Commands are built on first access and then reused.
    /// </summary>
    public Command ClearSearchCommand => _clearSearchCommand ?? (_clearSearchCommand = new Command(ClearSearch));

    public void ClearSearch()
    {
        ExecuteMethod(() =>
        {
            // A search still running is told to stop before its results are hidden.
            if (!_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Cancel();
            }

            if (!IsShowingSearchResults)
            {
                return;
            }

            // Lowered before SearchText is emptied, because the setter then runs StartSearchAsync,
            // which sees blank text with the flag already false and returns without calling
            // ClearSearch again.
            IsShowingSearchResults = false;

            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                SearchText = string.Empty;
            }

            PerformSearchClear();
        });
    }

    public Command SendAnalyticsForSearchCommand => _sendAnalyticsForSearchCommand ??=
        new Command(SendAnalyticsForSearch);

    public Command SearchFieldFocusedCommand => _searchFieldFocusedCommand ??=
        new Command(SearchFieldFocused);

    #endregion

    #region Public Virtual Methods

    /// <summary>
    /// Hook run at the end of ClearSearch, and only when results were showing; subclasses reset
    /// their own results here.
    /// </summary>
    public virtual void PerformSearchClear()
    {
    }

    public virtual void SendAnalyticsForSearch()
    {
        ExecuteMethod(() =>
        {
            // Empty text sends nothing, but whitespace-only text is still tracked as a keyword.
            if (!string.IsNullOrEmpty(SearchText))
            {
                var segmentEvent = new Dictionary<string, object>
                {
                    { "keyword", SearchText }
                };

                API.SegmentAnalytics.TrackEvent("Reward Searched", segmentEvent);
            }
        });
    }

    #endregion

    #region Life Cycle

    public override void OnInit()
    {
        ExecuteMethod(() =>
        {
            base.OnInit();

            // ClearSearch and StartSearchAsync read this source directly, so it has to exist
            // before either of them runs.
            _cancellationTokenSource = new CancellationTokenSource();
        });
    }

    public override void OnDisappearing()
    {
        ExecuteMethod(() =>
        {
            base.OnDisappearing();

            if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
        });
    }

    #endregion

    #region Protected Methods

    protected void SearchFieldFocused()
    {
        // Does nothing when no SearchVisual has been assigned.
        ExecuteMethod(() => { SearchVisual?.SearchFieldFocused(); });
    }

    protected void SetSearchResultsDisplay(int count)
    {
        // For example, a count of 3 and SearchText "cat" give 3 results for "cat" with the
        // fallback format; the text is read at call time.
        ExecuteMethod(() => { SearchResultsDisplay = string.Format(Text_Search_Results_Format, count, SearchText); });
    }

    #endregion

    #region Private Methods

    private async Task StartSearchAsync()
    {
        await ExecuteMethodAsync(async () =>
        {
            //Cancel Search
            if (!_cancellationTokenSource.IsCancellationRequested)
            {
                // With text "ab" then "abc", the token of the "ab" search is cancelled here before
                // the "abc" search gets its own source.
                _cancellationTokenSource.Cancel();
            }

            //Nothing to Search for
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                // Blank text hides results left by an earlier search; if none are shown, there is
                // nothing to undo.
                if (IsShowingSearchResults)
                {
                    ClearSearch();
                }

                return;
            }

            //New Token Source for next Search
            _cancellationTokenSource = new CancellationTokenSource();

            var searchCancelled = await SearchAsync(_cancellationTokenSource.Token);
            // A true result ends the method here, so a superseded search leaves
            // IsShowingSearchResults unchanged.
            if (searchCancelled)
            {
                return;
            }

            IsShowingSearchResults = true;
        });
    }

    #endregion

    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(() =>
        {
            var languageTokenSections = new List<I18NTokenSection>
            {
                I18NTokenSection.redeem
            };

            return languageTokenSections;
        });
    }
}
