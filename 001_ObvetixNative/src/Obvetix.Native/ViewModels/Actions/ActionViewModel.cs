/*
 * An abstract base view model for one mission action screen, generic over a route type that
 * carries the mission, the tile, a color and callback delegates. OnInit reads the route from the
 * page parameter, picks the mission's first action and derives progress and display flags, while
 * the bindable properties expose localized texts, inline media state and the preroll kind. The
 * skip, cancel, flag and submit paths call MissionProtocol, then mark the tile complete or blank,
 * pop navigation and invoke the route's OnSkipAction, OnCancelAction, OnCompleteAction or
 * OnErrorAction. ProcessSubmitAsync is the shared submit path: it checks connectivity, moves
 * ButtonLoadingState while awaiting ButtonAnimationTask, then hands the result to the success or
 * failure handler. FlagMissionAsync registers for MissionFlaggedMessage, OnDisappearing
 * unregisters it, and the handler reuses DoSkipAsync or CancelAsync(true).
 */
using System.Threading.Tasks;
using Controls.UserDialogs.Maui;
using CommunityToolkit.Mvvm.Input;
using System.Linq;
using System;
using CommunityToolkit.Mvvm.Messaging;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Extensions.DependencyInjection;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Obvetix.Native.Core;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using Suzy.SDK.Models.Requests.Components;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Core.MessageData;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages;
using Mopups.Pages;
using Suzy.SDK;
using Suzy.SDK.Models.Components;
using Color = Microsoft.Maui.Graphics.Color;

namespace Obvetix.Native.ViewModels.Actions;

/// <summary>
/// TRoute must derive from ActionRouteInfo, and this class hides the base Route with a typed one.
/// Derived classes must supply HasStartedAnswering. SubmitAsync is virtual and does nothing here,
/// while ProcessSubmitAsync is the protected method that actually sends an ActionResponseInput.
/// </summary>
public abstract class ActionViewModel<TRoute> : BaseViewModel<ActionPageParameters<TRoute>>, IActionViewModel where TRoute : ActionRouteInfo
{
    #region Properties

    #region Protected Fields

    private FormattedString _questionText;
    private FormattedString _instructionText;
    /// <summary>
    /// Starts at NotLoading. ProcessSubmitAsync moves it to Loading and then, on success, to
    /// Success.
    /// </summary>
    private ButtonLoadingState _buttonLoadingState = ButtonLoadingState.NotLoading;
    private TRoute _route;
    private ActionSlim _action;
    private bool _preRollSeen;
    private bool _isSubmitting;
    /// <summary>
    /// Inline media state is changed only by ApplyInlineMediaLoadingState,
    /// ApplyInlineMediaErrorState and OnInlineMediaLoadFinished, which together decide whether the
    /// loading label, the error label or the image is shown.
    /// </summary>
    private ImageSource _inlineMediaSource;
    private double _inlineMediaSourceHeight;
    private bool _hasInlineMediaError;
    private bool _isLoadingInlineMedia;
    private bool _hasInlineMediaLoadSuccessfully;
    private string _inlineMediaLabelText;
    private bool _isDoublePointsSurvey;
    private bool _isProfileSurvey;
    /// <summary>
    /// Filled once in OnInit from the action's step_priority and the mission's action_count.
    /// </summary>
    private int _completedActionStepsCount;
    private int _totalActionCount;
    private bool _shouldShowMissionProgress;
    private Color _progressColor;
    /// <summary>
    /// Backing fields for the lazily created inline media commands, so each command property always
    /// returns the same instance.
    /// </summary>
    private Command _onInlineMediaLoadFinishedCommand;
    private Command _applyInlineMediaErrorStateCommand;
    #endregion
    #region Virtual Properties

    public FormattedString QuestionText
    {
        get => _questionText;
        protected set => SetProperty(ref _questionText, value);
    }

    public FormattedString InstructionText 
    { 
        get => _instructionText; 
        protected set => SetProperty(ref _instructionText, value);
    }

    /// <summary>
    /// Computed rather than stored. With no Route it reads the "ColorBlue" resource, using the
    /// literal as its fallback. Because it has no setter, the Route setter raises its change
    /// notification.
    /// </summary>
    public virtual Color ActionColor
    {
        get => Route == null ? 
            ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9")) :
            Route.ActionColor;
    }

    public ButtonLoadingState ButtonLoadingState
    {
        get => _buttonLoadingState;
        protected set => SetProperty(ref _buttonLoadingState, value);
    }

    /// <summary>
    /// Has a public setter and is read, not created, here. ProcessSubmitAsync and
    /// SetButtonLoadingStateAsync await it when it is non-null after changing ButtonLoadingState,
    /// so their next step waits on whatever task the property holds at that moment.
    /// </summary>
    public Task ButtonAnimationTask { get; set; }

    #endregion

    #region Texts

    /// <summary>
    /// Each text property calls Localize on every read with a token and an English default value.
    /// None of them caches its result.
    /// </summary>
    public string Text_FeedbackSubmitted 
    { 
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Flag_FeedbackSubmitted, 
            defaultValue: "Feedback submitted.");
    }

    public string Text_Profile_Question_Header
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Profile_Question_Header_Text,
            defaultValue: "Profile Question");
    }


    /// <summary>
    /// The trap warning and trap ban texts are used only by ProcessSuccessResultAsync, when a
    /// successful result still carries an error_code.
    /// </summary>
    public string Text_ActionResponse_TrapWarning_Message
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.ActionResponse_TrapWarning_Message,
            defaultValue: "Your responses are not up to our community standards.\n\nPlease be more mindful when you answer each question. Failure to do so may result in a suspension of your account.");
    }

    public string Text_ActionResponse_TrapWarning_Title
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.ActionResponse_TrapWarning_Title,
            defaultValue: "Heads Up!");
    }
    
    public string Text_ActionResponse_TrapBan_Message
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.ActionResponse_TrapBan_Message,
            defaultValue: "Your Obvetix account has been suspended.\n\nYour responses have failed to stick to our Community Guidelines.\n\nIf you think this was an error, please contact us.");
    }

    public string Text_ActionResponse_TrapBan_Title
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.ActionResponse_TrapBan_Title,
            defaultValue: "Notice!");
    }

    public string Text_Inline_Media_Loading
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.General_Inline_Media_Loading,
            defaultValue: "Downloading image...");
    }

    public string Text_Inline_Media_Error
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.General_Inline_Media_Error,
            defaultValue: "Could not download image. Please close the question and try reloading.");
    }

    public string Text_Mission_Skip_Title
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Skip_Title,
            defaultValue: "Permanently skip this question?");
    }

    public string Text_Mission_Skip_Message
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Skip_Message,
            defaultValue: "You will not be able to answer this question or gain points if you skip this");
    }

    public string Text_Mission_Lose_Changes
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_LoseChanges,
            defaultValue: "Any changes you made will be lost, are you sure you want to continue?");
    }

    public string Text_Mission_Survey_Close_Title
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_Close_Title,
            defaultValue: "You're about to close your survey");
    }

    public string Text_Mission_Survey_Close_Body
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_Close_Body,
            defaultValue: "We will save your progress so that you can resume where you left off, but you will have to start this question over when you return.");
    }

    public string Text_Generic_Error_Action_Title
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Error_Action_Title,
            defaultValue: "Something went wrong");
    }

    public string Text_General_Submit
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.General_Submit,
            defaultValue: "Submit");
    }

    public string Text_General_Skip
    {
        get => API.Language.Localize(I18NTokenSection.general, I18NToken.General_Skip,
            defaultValue: "Skip");
    }

    public string Text_Double_Point_Survey
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_Double_Points,
            defaultValue: "Double Point Survey");
    }
    
    public string Text_Double_Point_Title
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_Double_Points_Title,
            defaultValue: "Double Point");
    }

    /// <summary>
    /// This and the next two texts are joined into one FormattedString in ProcessFailureResultAsync
    /// for banned or disabled users, and only the middle part is tappable.
    /// </summary>
    public string Text_Mission_Survey_BannedDisabled_Beginning
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_BannedDisabled_Message_Beginning,
            defaultValue: "Uh oh! It looks like your account has been flagged. ");
    }

    public string Text_Mission_Survey_BannedDisabled_ClickHere
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_BannedDisabled_Message_Click_Here,
            defaultValue: "Click here");
    }

    public string Text_Mission_Survey_BannedDisabled_End
    {
        get => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Survey_BannedDisabled_Message_End,
            defaultValue: " to start our appeal process!");
    }

    #endregion

    #region DI

    /// <summary>
    /// Both protocols are read through API.Application on every access instead of being held in a
    /// field.
    /// </summary>
    public IMissionProtocol MissionProtocol { get => API.Application.MissionProtocol; }
    public IUserProtocol UserProtocol { get => API.Application.UserProtocol; }

    #endregion

    #region Route

    /// <summary>
    /// Hides the base Route with the typed TRoute. The setter also raises ActionColor, because
    /// ActionColor is derived from Route; without that call, bindings would keep showing the
    /// fallback color.
    /// </summary>
    public new TRoute Route
    {
        get => _route;
        set
        {
            SetProperty(ref _route, value);
            OnPropertyChanged(nameof(ActionColor));
        }
    }

    #endregion

    #region Action

    /// <summary>
    /// IsSkipVisible, IsPrerollVisible, PrerollDisplayType and HasInlineMedia are all computed from
    /// Action, so the setter raises each of them. Otherwise bindings would keep values from the
    /// previous action.
    /// </summary>
    public ActionSlim Action
    {
        get => _action;
        set
        {
            SetProperty(ref _action, value);
            RaisePropertyChanged(nameof(IsSkipVisible));
            RaisePropertyChanged(nameof(IsPrerollVisible));
            RaisePropertyChanged(nameof(PrerollDisplayType));
            RaisePropertyChanged(nameof(HasInlineMedia));
        }
    }

    #endregion

    #region Preroll Status

    /// <summary>
    /// CancelAsync falls back to this flag as "started answering" when HasStartedAnswering is false
    /// and the action's preroll_kind is not none.
    /// </summary>
    public bool PreRollSeen 
    { 
        get => _preRollSeen;  
        set => SetProperty(ref _preRollSeen, value); 
    }

    #endregion

    #region IsSubmitting

    public bool IsSubmitting
    {
        get => _isSubmitting;
        set => SetProperty(ref _isSubmitting, value);
    }

    #endregion

    #region Visibility

    /// <summary>
    /// False when there is no action or when the action sets prevent_skip. Virtual, so a derived
    /// screen can change the rule.
    /// </summary>
    public virtual bool IsSkipVisible => Action != null && !Action.prevent_skip;

    /// <summary>
    /// With no action this is false. Otherwise the action's own ShouldShowPrerollButton decides.
    /// </summary>
    public bool IsPrerollVisible => Action == null ? false : Action.ShouldShowPrerollButton();

    #endregion

    #region Display

    /// <summary>
    /// A null Action gives a null preroll_kind, which falls to the discard arm and returns None.
    /// PrerollModalUpAsync opens a modal only for Link and Image.
    /// </summary>
    public ViewLinkDisplayTypeOption PrerollDisplayType
    {
        get => this.Action?.preroll_kind switch
        {
            PreRollKind.image => ViewLinkDisplayTypeOption.Image,
            PreRollKind.link => ViewLinkDisplayTypeOption.Link,
            PreRollKind.text => ViewLinkDisplayTypeOption.Text,
            PreRollKind.video => ViewLinkDisplayTypeOption.Video,
            _ => ViewLinkDisplayTypeOption.None
        };
    }

    /// <summary>
    /// A null Action or a null preroll_inline_enabled both give false.
    /// </summary>
    public bool HasInlineMedia => this.Action?.preroll_inline_enabled ?? false;

    public ImageSource InlineMediaSource
    {
        get => _inlineMediaSource;
        set => SetProperty(ref _inlineMediaSource, value);
    }

    public double InlineMediaSourceHeight
    {
        get => _inlineMediaSourceHeight;
        set => SetProperty(ref _inlineMediaSourceHeight, value);
    }

    public bool HasInlineMediaError
    {
        get => _hasInlineMediaError;
        set => SetProperty(ref _hasInlineMediaError, value);
    }

    public bool IsLoadingInlineMedia
    {
        get => _isLoadingInlineMedia;
        set => SetProperty(ref _isLoadingInlineMedia, value);
    }

    public bool HasInlineMediaLoadedSuccessfully
    {
        get => _hasInlineMediaLoadSuccessfully;
        set => SetProperty(ref _hasInlineMediaLoadSuccessfully, value);
    }

    public string InlineMediaLabelText
    {
        get => _inlineMediaLabelText;
        set => SetProperty(ref _inlineMediaLabelText, value);
    }

    public bool IsDoublePointsSurvey
    {
        get => _isDoublePointsSurvey;
        set => SetProperty(ref _isDoublePointsSurvey, value);
    }

    public bool IsProfileSurvey
    {
        get => _isProfileSurvey;
        set => SetProperty(ref _isProfileSurvey, value);
    }

    /// <summary>
    /// Gets true if this action's mission has tracked this action as started.
    /// </summary>
    public abstract bool HasStartedAnswering { get; }

    /// <summary>
    /// Set in OnInit from Action.step_priority. Together with TotalActionCount it feeds the
    /// progress display.
    /// </summary>
    public int CompletedActionStepsCount
    {
        get => _completedActionStepsCount;
        set => SetProperty(ref _completedActionStepsCount, value);
    }

    public int TotalActionCount
    {
        get => _totalActionCount;
        set => SetProperty(ref _totalActionCount, value);
    }

    /// <summary>
    /// Set in OnInit to TotalActionCount &gt; 1. For example, an action_count of 1 hides the
    /// progress and an action_count of 3 shows it.
    /// </summary>
    public bool ShouldShowMissionProgress
    {
        get => _shouldShowMissionProgress;
        set => SetProperty(ref _shouldShowMissionProgress, value);
    }

    public Color ProgressColor
    {
        get => _progressColor;
        set => SetProperty(ref _progressColor, value);
    }

    #endregion

    #region Inline Media Commands

    /// <summary>
    /// Created on first read with ??= and reused afterwards.
    /// </summary>
    public Command OnInlineMediaLoadFinishedCommand => _onInlineMediaLoadFinishedCommand ??= new Command(OnInlineMediaLoadFinished);

    /// <summary>
    /// Marks success only when no error has been applied. If ApplyInlineMediaErrorState ran first,
    /// a later finish leaves IsLoadingInlineMedia and the success flag as they are, so the error
    /// label stays.
    /// </summary>
    protected void OnInlineMediaLoadFinished()
    {
        ExecuteBeginMethodOnUI(nameof(OnInlineMediaLoadFinished), () =>
        {
            if (!this.HasInlineMediaError)
            {
                IsLoadingInlineMedia = false;
                HasInlineMediaLoadedSuccessfully = true;
            }
        });
    }

    public Command ApplyInlineMediaErrorStateCommand => _applyInlineMediaErrorStateCommand ??= new Command(ApplyInlineMediaErrorState);

    /// <summary>
    /// Sets HasInlineMediaError before anything else, which is the flag OnInlineMediaLoadFinished
    /// checks, and swaps the label to the error text. HasInlineMediaLoadedSuccessfully is not reset
    /// here.
    /// </summary>
    protected void ApplyInlineMediaErrorState()
    {
        ExecuteBeginMethodOnUI(nameof(ApplyInlineMediaErrorState), () =>
        {
            HasInlineMediaError = true;
            IsLoadingInlineMedia = false;
            InlineMediaLabelText = Text_Inline_Media_Error;
        });
    }

    #endregion

    #endregion

    #region Commands

    #region Protected Fields

    /// <summary>
    /// Protected backing fields, filled lazily by the virtual command properties below.
    /// </summary>
    protected IAsyncRelayCommand _skipCommand;
    protected IAsyncRelayCommand _cancelCommand;
    protected IAsyncRelayCommand _prerollTappedCommand;

    #endregion

    #region Skip

    public virtual IAsyncRelayCommand SkipCommand => _skipCommand ??= new AsyncRelayCommand(SkipAsync);

    /// <summary>
    /// Shows a confirm dialog with the skip title and message. DoSkipAsync runs only when the user
    /// confirms.
    /// </summary>
    public virtual Task SkipAsync() 
    {
        return ExecuteMethodAsync(nameof(SkipAsync), async () => 
        {
            var config = new ConfirmConfig
            {
                OkText = Text_Generic_Okay,
                Message = Text_Mission_Skip_Message,
                Title = Text_Mission_Skip_Title
            };
            if (await API.Dialogs.ConfirmAsync(config))
            {
                await DoSkipAsync();
            }
        });
    }

    /// <summary>
    /// Skips without asking. It shows the loading HUD and calls SkipMissionAsync with the mission,
    /// the action and the tile. A failed result goes to ProcessFailureResultAsync. A thrown
    /// exception forces a mission refresh, shows an alert, records analytics and resets the tile to
    /// the dashboard.
    /// </summary>
    public virtual Task DoSkipAsync()
    {
        return ExecuteMethodAsync(nameof(DoSkipAsync), async () =>
        {
            try
            {
                API.Dialogs.ShowLoading();
                var result = await MissionProtocol.SkipMissionAsync(Route.Mission, Action, Route.Tile);

                if (result.IsSuccessResult())
                {
                    await API.PopupNavigation.PopAllIfNecessaryAsync();
                    API.Dialogs.HideHud();
                    SetTileAsComplete();
                    // Navigation returns to the root on the main thread before OnSkipAction is
                    // invoked, so the callback runs once the stack is back at its root.
                    await MainThread.InvokeOnMainThreadAsync(async () => await Navigation.PopToRootAsync(animated: false));
                    Route
                        .OnSkipAction?.Invoke(Route);
                }
                else
                {
                    await ProcessFailureResultAsync(result);
                }
            }
            catch (Exception ex)
            {
                // Refreshes all missions with forceRefresh before the alert, so the list reflects
                // the server after the failed skip.
                await MissionProtocol.FetchAllMissionsAsync(false, forceRefresh: true);

                API.Dialogs.Alert(Text_Generic_Error, Text_Generic_Error, Text_Generic_Okay);

                var segmentError = new SegmentError()
                {
                    ErrorSource = ErrorSource.unknown,
                    ErrorMessage = ex.Message,
                    UiErrorMessage = Text_Generic_Error
                };

                // Analytics are recorded only when both the action and the mission exist. Route
                // itself is not checked here.
                if (Action != null && Route.Mission != null)
                {
                    API.SegmentAnalytics.TrackActionErrored(Action, Route.Mission, segmentError);
                }

                await ResetTileAndGoToDashboardAsync();
            }
            finally
            {
                // Runs on every path, including success, where the same two calls have already
                // run.
                await API.PopupNavigation.PopAllIfNecessaryAsync();
                API.Dialogs.HideHud();
            }
        });
    }

    #endregion

    #region Cancel

    public virtual IAsyncRelayCommand CancelCommand => _cancelCommand ??= new AsyncRelayCommand(CancelAsync);

    /// <summary>
    /// The parameterless overload passes false, so the confirmation dialogs in CancelAsync(bool)
    /// can still appear.
    /// </summary>
    public virtual Task CancelAsync() => this.ExecuteMethodAsync(nameof(CancelAsync), async () =>
    {
        await CancelAsync(false);
    });

    /// <summary>
    /// Chooses one of three close paths. startedAnswering comes from HasStartedAnswering, or from
    /// PreRollSeen when the action has a preroll. isSurvey is true only for a multi-action mission
    /// kind that MissionProtocol reports as started. Passing true skips every dialog.
    /// </summary>
    public virtual Task CancelAsync(bool alreadyConfirmedCancel) =>
        this.ExecuteMethodAsync(nameof(CancelAsync), async () =>
        {
            var startedAnswering = HasStartedAnswering;
            var isSurvey = (Route.Mission.mission_kind.IsMultiActionMission() & MissionProtocol.IsMissionStarted(Route.Mission.mission_id));
            // A null Action makes preroll_kind null, which is not equal to none, so PreRollSeen is
            // used in that case as well.
            if (!startedAnswering && Action?.preroll_kind != PreRollKind.none)
            {
                startedAnswering = PreRollSeen;
            }

            // Example traces: started and not a survey, unconfirmed, shows the lose-changes
            // dialog. A survey shows the close-survey dialog whether or not it was started. Not
            // started, or already confirmed outside a survey, falls to default and closes at once.
            // The first case requires !isSurvey, so the first two cases never overlap.
            switch (startedAnswering)
            {
                case true when !isSurvey && !alreadyConfirmedCancel:
                    var confirmConfig = new ConfirmConfig
                    {
                        OkText = Text_Generic_Okay,
                        Message = Text_Mission_Lose_Changes,
                        Title = Text_Generic_Confirm
                    };

                    if (await API.Dialogs.ConfirmAsync(confirmConfig))
                    {
                        // If the user declines, none of these calls run and the screen stays open.
                        MissionProtocol.MarkMissionInUse(Route.Mission.mission_id);
                        Route.OnCancelAction?.Invoke(Route);
                        API.SegmentAnalytics.TrackMissionClosed(Route.Mission, Route.Tile);
                    }
                    break;

                case var _ when isSurvey:
                    // The points differential tracking ends before the dialog, so it has ended
                    // even when the user declines the close.
                    UserProtocol.EndTrackPointsDifferential();
                    var isConfirmed = alreadyConfirmedCancel;
                    if (!alreadyConfirmedCancel)
                    {
                        var closeConfig = new ConfirmConfig
                        {
                            OkText = Text_Generic_Okay,
                            Message = Text_Mission_Survey_Close_Body,
                            Title = Text_Mission_Survey_Close_Title
                        };
                        isConfirmed = await API.Dialogs.ConfirmAsync(closeConfig);
                    }

                    if (isConfirmed)
                    {
                        MissionProtocol.MarkMissionInUse(Route.Mission.mission_id);
                        // Not awaited. The refresh of not-started missions runs in the background
                        // while the close continues.
                        MissionProtocol.FetchNotStartedMissionsAsync(false).SafeFireAndForget();
                        // Only the survey branch marks the tile complete. The other branches leave
                        // the tile as it is.
                        SetTileAsComplete();
                        Route.OnCancelAction?.Invoke(Route);
                        API.SegmentAnalytics.TrackMissionClosed(Route.Mission, Route.Tile);
                    }
                    break;

                // Not started, or already confirmed outside a survey: the screen closes with no
                // dialog.
                default:
                    MissionProtocol.MarkMissionInUse(Route.Mission.mission_id);
                    Route.OnCancelAction?.Invoke(Route);
                    API.SegmentAnalytics.TrackMissionClosed(Route.Mission, Route.Tile);
                    break;
            }
            // Sent after every branch, including the ones where the user declined the dialog.
            Messaging.Send<ActiveTilesCountChangedMessage>();
        });

    #endregion

    #region PrerollCommand

    public IAsyncRelayCommand PrerollTappedCommand => _prerollTappedCommand ??= new AsyncRelayCommand(PrerollModalUpAsync);

    /// <summary>
    /// NOTE: Named differently to SubmitAsync as that sounds too similar.
    /// </summary>
    public Task PrerollModalUpAsync() => ExecuteMethodAsync(nameof(PrerollModalUpAsync), async () =>
    {
        // Only Link and Image open a modal, and each modal receives just the mission. Text, Video
        // and None do nothing here.
        switch (PrerollDisplayType)
        {
            case ViewLinkDisplayTypeOption.Link:
                var linkParams = new ViewLinkModalParameters { Mission = Route.Mission };
                await Navigation.ShowModalAsync<ViewLinkModal, ViewLinkModalParameters>(linkParams);
                break;
            case ViewLinkDisplayTypeOption.Image:
                var photoParams = new ViewPhotoModalParameters { Mission = Route.Mission };
                await Navigation.ShowModalAsync<ViewPhotoModal, ViewPhotoModalParameters>(photoParams);
                break;
        }
    });


    #endregion

    #region Submit

    private IAsyncRelayCommand _submitCommand;
    /// <summary>
    /// Built from the method group SubmitAsync, which is virtual, so the command runs a derived
    /// override.
    /// </summary>
    public IAsyncRelayCommand SubmitCommand => _submitCommand ??= new AsyncRelayCommand(SubmitAsync);
    public virtual Task SubmitAsync() => ExecuteMethodAsync(nameof(SubmitAsync), () => Task.CompletedTask);

    #endregion

    #region Flag Mission

    private IAsyncRelayCommand _flagMissionCommand;
    public IAsyncRelayCommand FlagMissionCommand => _flagMissionCommand ??= new AsyncRelayCommand(FlagMissionAsync);

    /// <summary>
    /// Registers for MissionFlaggedMessage before showing the popup, so the popup's reply reaches
    /// HandleMissionFlaggedMessageAsync. OnDisappearing removes the registration.
    /// </summary>
    public virtual Task FlagMissionAsync() => this.ExecuteMethodAsync(nameof(FlagMissionAsync), async () =>
    {
        Messaging.Register<MissionFlaggedMessage>(this, HandleMissionFlaggedMessageAsync);

        var parameters = new FlagMissionPopupParameters
        {
            Mission = Route.Mission,
            Tile = Route.Tile
        };

        // The popup is shown without animation and receives both the mission and the tile.
        await Navigation.ShowModalAsync<FlagMissionPopup, FlagMissionPopupParameters>(parameters, animate: false);
    });

    #endregion

    /// <summary>
    /// Getter-only and virtual, with no initializer, so it is null in this class.
    /// </summary>
    public virtual string Text_Mission_Kind { get; }

    #endregion

    #region Methods

    #region Base Methods

    /// <inheritdoc />
    public override void OnInit()
    {
        // The order matters. Route must be set before Action and before the analytics call,
        // because both read Route.Mission and Route.Tile. Action is the mission's first_action.
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();

            Route = Parameter.Route;
            Action = Parameter.Route.Mission.first_action;

            API.SegmentAnalytics.TrackActionStarted(Route.Mission, Action, Route.Tile);

            if (Route.Tile != null)
            {
                // Both flags are computed only when a tile exists and otherwise stay false.
                // IsProfileSurvey is true when the numeric value of tutorial_map_kind is above
                // zero.
                IsDoublePointsSurvey = Route.Mission.PointsMultiplier == AppAssumptions.DOUBLE_POINTS_MULTIPLIER_VALUE;
                IsProfileSurvey = (int)Route.Mission.tutorial_map_kind > 0;
            }

            // Example: a step_priority of 2 and an action_count of 5 give a progress of 2 of 5,
            // which is shown because 5 > 1.
            CompletedActionStepsCount = Action.step_priority;
            TotalActionCount = Route.Mission.action_count;
            ShouldShowMissionProgress = TotalActionCount > 1;

            ProgressColor = ResourcesUtility.GetColorResource("ColorGreen", Color.FromArgb("#68C97F"));
        });
    }

    public override void OnAppearing()
    {
        ExecuteMethod(nameof(OnAppearing), () =>
        {
            base.OnAppearing();

            // Marks the mission as in use with the current UTC time. The cancel paths use the
            // overload without a timestamp.
            MissionProtocol.MarkMissionInUse(Route.Mission.mission_id, DateTimeOffset.UtcNow);
        });
    }

    public override void OnDisappearing()
    {
        ExecuteMethod(nameof(OnDisappearing), () =>
        {
            base.OnDisappearing();

            // Removes the registration added by FlagMissionAsync. A flag reply that arrives after
            // this point is not handled.
            Messaging.Unregister<MissionFlaggedMessage>(this);
        });
    }

    #endregion

    #region Virtual Methods

    /// <summary>
    /// Does nothing when the route has no tile.
    /// </summary>
    protected void SetTileAsComplete()
    {
        ExecuteMethod(nameof(SetTileAsComplete), () =>
        {
            if (Route.Tile != null)
            {
                API.Application.TileProtocol.SetTileAsComplete(Route.Tile);
            }
        });
    }

    /// <summary>
    /// A successful result can still carry error_code. In that case an alert is awaited before any
    /// navigation. A single-action mission then completes its tile and returns to the root. A
    /// multi-action mission completes its tile only when the result carries no item. Screenshot
    /// prevention is turned off and OnCompleteAction runs on every path.
    /// </summary>
    protected virtual Task ProcessSuccessResultAsync(ItemResult<ActionSlim, UserSlim, ActionSubmitDetail> result)
    {
        return ExecuteMethodAsync(nameof(ProcessSuccessResultAsync), async () =>
        {
            if (result.error_code != null)
            {
                var alertConfig = new AlertConfig { OkText = Text_Generic_Okay };

                switch (result.error_code.Value)
                {
                    // Only 5002 selects the ban texts.
                    case 5002:
                        alertConfig.Message = Text_ActionResponse_TrapBan_Message;
                        alertConfig.Title = Text_ActionResponse_TrapBan_Title;
                        break;
                    // 201, 5001, 6000 and every other code share the warning texts, so listing
                    // them changes nothing.
                    case 201:
                    case 5001:
                    case 6000:
                    default:
                        alertConfig.Message = Text_ActionResponse_TrapWarning_Message;
                        alertConfig.Title = Text_ActionResponse_TrapWarning_Title;
                        break;
                }

                await API.Dialogs.AlertAsync(alertConfig);
            }

            // For a multi-action mission that returns an item, the tile is left alone and there is
            // no navigation here.
            if (!Route.Mission.mission_kind.IsMultiActionMission())
            {
                SetTileAsComplete();
                await MainThread.InvokeOnMainThreadAsync(async () => await Navigation.PopToRootAsync(animated: false));
            }
            else if (result.item is null)
            {
                SetTileAsComplete();
            }

            API.ViewPlatform.SetScreenshotPrevention(false);
            Route.OnCompleteAction?.Invoke(Route);
        });
    }

    /// <summary>
    /// Returns early when the result has no item. If detail lacks a variant id, the mission has one
    /// and the item has_monadic, the mission's id is written into detail. Example: detail null,
    /// mission id 7, has_monadic true gives ReplaceMonadicVariant(mission_id, 7).
    /// </summary>
    protected void UpdateMonadicForSubmitSuccess(ItemResult<ActionSlim, UserSlim, ActionSubmitDetail> result)
    {
        ExecuteMethod(nameof(UpdateMonadicForSubmitSuccess), () =>
        {
            if (result.item is null)
            {
                return;
            }

            if (result.detail.monadic_variant_id is null && Route.Mission.monadic_variant_id != null && result.item.has_monadic)
            {
                result.detail.monadic_variant_id = Route.Mission.monadic_variant_id;
            }

            if (result.detail.monadic_variant_id != null)
            {
                MissionProtocol.ReplaceMonadicVariant(Route.Mission.mission_id, result.detail.monadic_variant_id!.Value);
            }
        });
    }

    /// <summary>
    /// IsSubmitting goes true first and the finally block resets it on every path, including the
    /// offline early return. Offline submission shows a snackbar and leaves ButtonLoadingState
    /// unchanged.
    /// </summary>
    protected Task ProcessSubmitAsync(ActionResponseInput input)
    {
        return ExecuteMethodAsync(nameof(ProcessSubmitAsync), async () =>
        {
            try
            {
                IsSubmitting = true;

                if (!NetworkProtocol.IsConnectedToInternet())
                {
                    IsSubmitting = false;
                    await DisplaySnackbarAsync(Text_Connection_Error_Snackbar);
                    return;
                }

                ButtonLoadingState = ButtonLoadingState.Loading;

                // Awaited after Loading, and again after Success at 785. Each await uses whatever
                // task the property holds at that moment.
                if (ButtonAnimationTask != null)
                {
                    await ButtonAnimationTask;
                }
                
                var result = await MissionProtocol.SubmitActionResponseAsync(Route.Mission, Action, input, Route.Tile);

                if (result.IsSuccessResult())
                {
                    ButtonLoadingState = ButtonLoadingState.Success;
                    // The monadic variant is updated before ProcessSuccessResultAsync runs, so
                    // navigation and callbacks see the replaced variant.
                    UpdateMonadicForSubmitSuccess(result);

                    if (ButtonAnimationTask != null)
                    {
                        await ButtonAnimationTask;
                    }

                    await ProcessSuccessResultAsync(result);
                }
                else
                {
                    await ProcessFailureResultAsync(result);
                }
            }
            finally
            {
                IsSubmitting = false;
            }
        });
    }

    /// <summary>
    /// Resets IsSubmitting and hides the HUD. It then compares the lower-cased error text with
    /// IGNORED_SDK_ERROR_MESSAGES. Messages not on that list show a snackbar: the banned and
    /// disabled tokens get the formatted text with a link, and any other token gets the plain
    /// error. Analytics record the error on every path, and showLoadingHud is false.
    /// </summary>
    protected virtual Task ProcessFailureResultAsync(ActionResult result)
    {
        return ExecuteMethodAsync(nameof(ProcessFailureResultAsync), async () =>
        {
            IsSubmitting = false;
            API.Dialogs.HideHud();

            var error = GetErrorTextFromResult(result);

            var isIgnoredErrorMessage = AppAssumptions.IGNORED_SDK_ERROR_MESSAGES.Contains(error.ToLower());

            if (!isIgnoredErrorMessage)
            {
                switch (result.message_token)
                {
                    case "user.Banned":
                    case "user.Disabled":
                        // After the link is tapped, the snackbar closes and navigation to the
                        // guidelines page waits 3000 ms.
                        const int delayBeforeNavigatingMilliseconds = 3000;

                        FormattedString text = new();
                        text.Spans.Add(new Span
                        {
                            Text = Text_Mission_Survey_BannedDisabled_Beginning
                        });
                        text.Spans.Add(new Span
                        {
                            Text = Text_Mission_Survey_BannedDisabled_ClickHere,
                            TextColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9")),
                            TextDecorations = TextDecorations.Underline,
                            GestureRecognizers =
                        {
                            new TapGestureRecognizer
                            {
                                Command = new AsyncRelayCommand(async () => 
                                {
                                    // The last entry in PopupStack is the topmost popup. The as
                                    // cast yields null when it is not a SnackbarPopup, so Close is
                                    // skipped.
                                    var snackbarPopup = API.PopupNavigation.PopupStack.LastOrDefault() as SnackbarPopup;
                                    snackbarPopup?.Close();
                                    await Task.Delay(delayBeforeNavigatingMilliseconds);
                                    var parameters = new WebPageParameters { URL = AppAssumptions.WEB_QUALITY_GUIDELINES_LINK, AnalyticsPageName = "Quality And Guidelines Support Page" };
                                    // Uses MainApp's navigation, not this view model's Navigation,
                                    // because the tap can fire after this screen is gone.
                                    await (Microsoft.Maui.Controls.Application.Current as MainApp).Navigation.GoToAsync<WebViewPage, WebPageParameters>(parameters);
                                })
                            }
                        }
                        });
                        text.Spans.Add(new Span
                        {
                            Text = Text_Mission_Survey_BannedDisabled_End
                        });

                        await DisplaySnackbarAsync(text);
                        break;
                    default:
                        await DisplaySnackbarAsync(error);
                        break;
                }
            }

            // Example: error_code null and not ignored resets the tile and returns to the
            // dashboard. A result with an error_code stays on screen after the snackbar. An
            // ignored message invokes OnCancelAction instead.
            if (!result.error_code.HasValue && !isIgnoredErrorMessage)
            {
                await ResetTileAndGoToDashboardAsync();
            }
            
            if (isIgnoredErrorMessage)
            {
                Route.OnCancelAction?.Invoke(Route);
            }
            
            // Both messages use GetMessage with a fallback. The UI message falls back to the
            // localized generic error.
            var segmentError = new SegmentError()
            {
                ErrorSource = ErrorSource.backend,
                ErrorMessage = result.GetMessage("Error Processing Request"),
                UiErrorMessage = result.GetMessage(Text_Generic_Error)
            };

            API.SegmentAnalytics.TrackActionErrored(Action, Route.Mission, segmentError);
        }, showLoadingHud: false);
    }

    /// <summary>
    /// Resets the tile's status as an actionable mission and navigates to the dashboard.
    /// </summary>
    private Task ResetTileAndGoToDashboardAsync() {
        // Runs on the UI thread. It blanks the tile if there is one, zeroes the points from the
        // last mission, pops to the root, and then awaits OnErrorAction. Route is null-checked
        // here, unlike the other paths.
        return ExecuteMethodOnUIAsync(nameof(ResetTileAndGoToDashboardAsync), async () =>
        {
            if (Route?.Tile is not null)
            {
                API.Application.TileProtocol.SetTileAsBlank(Route.Tile);
            }

            MissionProtocol.SetPointsFromLastMission(0);
            await Navigation.PopToRootAsync(animated: false);

            if (Route?.OnErrorAction is not null)
            {
                await Route.OnErrorAction(Route);
            }
        });
    }

    #endregion

    #region Dependent Methods

    /// <summary>
    /// Sets the loading flag and label only. HasInlineMediaError and the success flag are left as
    /// they are.
    /// </summary>
    protected void ApplyInlineMediaLoadingState() => ExecuteMethod(nameof(ApplyInlineMediaLoadingState), () =>
    {
        IsLoadingInlineMedia = true;
        InlineMediaLabelText = Text_Inline_Media_Loading;
    });

    /// <summary>
    /// Sets the state, then waits a fixed 300 ms before awaiting any ButtonAnimationTask, so the
    /// call always takes at least 300 ms.
    /// </summary>
    protected Task SetButtonLoadingStateAsync(ButtonLoadingState state)
    {
        return this.ExecuteMethodAsync(nameof(SetButtonLoadingStateAsync), async () =>
        {
            ButtonLoadingState = state;
            await Task.Delay(300);

            if (ButtonAnimationTask != null)
            {
                await ButtonAnimationTask;
            }
        }, showLoadingHud: false);
    }

    /// <summary>
    /// Skip runs DoSkipAsync with no confirm dialog, and Close runs CancelAsync(true), which skips
    /// the close dialogs. Any other type does nothing, but the feedback snackbar is started without
    /// awaiting it for every type.
    /// </summary>
    protected Task HandleMissionFlaggedMessageAsync(MissionFlaggedMessage message) => this.ExecuteMethodAsync(nameof(HandleMissionFlaggedMessageAsync), async () =>
    {
        switch (message.FlaggedResponseType)
        {
            case FlaggedResponseType.Skip:
                await DoSkipAsync();
                break;
            case FlaggedResponseType.Close:
                await CancelAsync(true);
                break;
        }

        DisplaySnackbarWithIconAsync(ObveTixIcons.CircleFilledCheck, Text_FeedbackSubmitted).SafeFireAndForget();
    });

    #endregion

    #endregion
}
