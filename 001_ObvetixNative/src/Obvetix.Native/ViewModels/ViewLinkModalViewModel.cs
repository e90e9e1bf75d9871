/*
 * Backs a modal that shows a link taken from the first action of the mission passed in as a
 * parameter. OnInit stores the mission and action, sets Url from the action's preroll body and
 * records a media-opened event. OnAppearing turns screenshot prevention on. Closing turns it off
 * again unless the action itself needs prevention, records a media-closed event and pops the
 * popup.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Parameters;

using Suzy.SDK.Models;

namespace Obvetix.Native.ViewModels;

public class ViewLinkModalViewModel : BaseViewModel<ViewLinkModalParameters>
{
    #region Members
    private MissionSlim _mission;
    private ActionSlim _action;
    #endregion

    #region Bindable Properties
    private string _url;
    public string Url
    {
        get { return _url; }
        set
        {
            SetProperty(ref _url, value);
        }
    }
    #endregion

    #region Commands
    private IAsyncRelayCommand _closeCommand;
    public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseViewLinkModalAsync));

    public Task CloseViewLinkModalAsync()
    {
        return ExecuteMethodAsync(nameof(CloseViewLinkModalAsync), async () =>
        {
            // Prevention was forced on in OnAppearing, so it is lifted here only for actions that
            // do not need it; otherwise it stays on after the modal closes.
            if (!_action.ShouldPreventScreenshots())
            {
                API.ViewPlatform.SetScreenshotPrevention(false);
            }

            API.SegmentAnalytics.TrackMediaClosed(_mission, _action);
            await API.PopupNavigation.PopIfNecessaryAsync();
        });
    }
    #endregion

    #region Constructors
    public override void OnInit()
    {
        base.ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            _mission = Parameter.Mission;
            _action = _mission.first_action;
            Url = _action.preroll_body;

            API.SegmentAnalytics.TrackMediaOpened(_mission, _action, true, null);
        });
    }
    #endregion

    #region Lifecycle
    public override void OnAppearing()
    {
        base.ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();
            API.ViewPlatform.SetScreenshotPrevention(true);
        });
    }
    #endregion
}
