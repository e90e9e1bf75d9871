/*
 * Runs one open-ended video question: the user gives or refuses consent, grants camera and
 * microphone access, records a clip, then uploads and submits it. One primary button moves through
 * the steps. Its text and command move from terms acceptance to either back-to-dashboard wording
 * or update settings, or to submit once a recording exists. OnInit builds the question and legal
 * text. OnAppearing re-reads permission statuses. ProcessTermsAcceptanceAsync checks the consent
 * choice, requests missing permissions and opens the camera modal with this instance as handler.
 * HandleVideoAsync receives the recording and stores it in _videoData, which PlayAsync,
 * DeleteVideoAsync and SubmitAsync all read.
 */
#nullable enable
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages.Actions;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core.Enums;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using System.Windows.Input;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Graphics;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Core.Parameters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Obvetix.Native.Core.AppPreferences;

namespace Obvetix.Native.ViewModels.Actions;

/// <summary>
/// Implements IVideoHandler so the camera modal can return the recording through HandleVideoAsync.
/// Each camera parameter object built here sets VideoHandler to this instance.
/// </summary>
public class ActionVideoOpenEndedViewModel : ActionViewModel<ActionRouteInfo>, IVideoHandler
{
    /// <summary>
    /// Holds the recording last passed to HandleVideoAsync. Its FullPath feeds playback, the delete
    /// check and the upload.
    /// </summary>
    private FileResult? _videoData;
    /// <summary>
    /// These are cached permission statuses. GetPermissionsStatusesAsync fills them on each
    /// appearance and RequestPermissionsAsync overwrites them. ProcessTermsAcceptanceAsync decides
    /// from these cached values without querying the platform again.
    /// </summary>
    private PermissionStatus _cameraPermissionStatus;
    private PermissionStatus _microphonePermissionStatus;
    /// <summary>
    /// AgreeToUse and NotAgreeToUse set these three flags together. HasAgreementAnswer records that
    /// a choice was made, and after either call exactly one of HasAgreed and HasNotAgreed is true.
    /// </summary>
    private bool _hasAgreementAnswer;
    private bool _hasAgreed;
    private bool _hasNotAgreed;
    private FormattedString _formattedQuestion;
    private FormattedString _formattedAdditionalInstructions;
    private FormattedString _formattedTermsAndConditions;
    private ImageSource _videoScreenCapture;
    private bool _hasVideoResponse;
    private bool _isQualityInfoExpanded;
    /// <summary>
    /// Text and command usually change as a pair. The agree and not-agree choices change only the
    /// text, because ProcessTermsAcceptanceAsync itself branches on the stored choice.
    /// </summary>
    private string _primaryButtonText;
    private ICommand _primaryButtonCommand;
    private bool _hasDeniedPermissions;
    private bool _hasTermsError;
    private bool _hasAdditionalInstructions;
    /// <summary>
    /// Set to the uploading message when SubmitAsync starts; nothing in this class clears it
    /// afterwards.
    /// </summary>
    private string _snackbarText;
    private RoundRectangle _cornerRadiusShape;
    private string _responsePromptText;
    #region Localized Text Properties
    /// <summary>
    /// Every property below looks up its token on each read and passes an English fallback. The
    /// response prompt format keeps a {0} placeholder that OnInit fills.
    /// </summary>
    public string Text_Mission_Additional_Instructions => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Additional_Instructions, "Additional Instructions:");
    public string Text_Mission_Response_Prompt_Format => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Response_Prompt_Format, "Record your response for {0} points.");
    public string Text_Mission_Permissions_Denied_Text => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Denied_Permissions, "To participate in this question, please allow Obvetix access to your camera and microphone.");
    public string Text_Update_Settings => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Update_Settings, "Update settings");
    public string Text_Delete => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Delete, "Delete");
    public string Text_Retake => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Retake, "Retake");
    public string Text_Submit => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Submit, "Submit");
    public string Text_Video_Quality_Title => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Title, "Please ensure that your video response is top quality before submitting.");
    public string Text_Guidelines_Title => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Guidelines_Title, "Please ensure you are following our guidelines:");
    public string Text_Video_Quality_Bullet_1 => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Bullet_1, "You speak for a minimum of 15 seconds and maximum of 2 minutes");
    public string Text_Video_Quality_Bullet_2 => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Bullet_2, "Be yourself and be honest");
    public string Text_Video_Quality_Bullet_3 => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Bullet_3, "Your face and/or product is clearly visible");
    public string Text_Video_Quality_Bullet_4 => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Bullet_4, "Do not include others in your video");
    public string Text_Video_Quality_Bullet_5 => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Bullet_5, "Wear appropriate clothing");
    public string Text_Video_Quality_Bullet_6 => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Bullet_6, "Use clean language");
    public string Text_Video_Quality_Bullet_7 => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Quality_Bullet_7, "Make sure personal information is not in view");
    public string Text_Confirm_Delete => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Confirm_Delete_Video, "Are you sure you want to delete your video response?");
    public string Text_Confirm_Delete_Title => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Confirm_Delete_Video_Title, "Delete video response");
    public string Text_Confirm_Retake => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Confirm_Retake_Video, "Are you sure you want to retake your video response?");
    public string Text_Confirm_Retake_Title => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Confirm_Retake_Video_Title, "Retake video response");
    public string Text_Cancel => API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Cancel, "Cancel");
    public string Text_Bullet => API.Language.Localize(I18NTokenSection.mission, I18NToken.Generic_Bullet, "•");
    public string Text_Terms_Acceptance => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Terms_Acceptance, "I have read the terms and conditions below");
    public string Text_Terms_Acceptance_Button => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Get_Started_Button, "Let's get started");
    /// <summary>
    /// The prefix ends in a space because OnInit places the privacy policy link span directly after
    /// it. The " and " span, the FAQ link and the period then finish the sentence.
    /// </summary>
    public string Text_Terms_And_Conditions_Prefix => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Terms_Conditions_And_Faq_Prefix, "You have the option to provide a video response. The submitted recording would include things like your face that can be used to identify you. Norrotec (the owner of Obvetix) will share your information and recordings with its clients, who will use it for their brand research and insights. You also agree to allow Norrotec to use your information in inputs, file uploads, feedback, and model training with artificial intelligence (\"AI\") as detailed in our privacy policy. For more information, read our ");
    public string Text_Privacy_Policy => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Privacy_Policy, "Privacy Policy");
    public string Text_And => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_And, " and ");
    public string Text_Video_Faqs => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Faqs, "Video FAQs");

    public string Text_Terms_And_Conditions_Period => API.Language
               .Localize(I18NTokenSection.general, I18NToken.PeriodSymbol, ".");
    public string Text_Uploading => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Uploading, "Just a moment, we are uploading your response.");
    public string Text_Agreement_Question_Text => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Agreement_Question_Text, "Do you agree to the use of your information?");
    public string Text_Agreement_Error_Text => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Agreement_Error_Text, "Please make a selection to continue");
    public string Text_UploadErrorMessage => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_UploadErrorMessage, "Connection error, unable to upload. Please try again later.");
    public string Text_SizeTooLargeMessage => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_SizeTooLargeMessage, "Video size is too large, unable to upload. Please try recording again.");
    public string Text_Agree => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Agree_Option_Text, "I agree");
    public string Text_Not_Agree => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Not_Agree_Option_Text, "I do not agree");
    public string Text_Back_To_Dashboard => API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_OpenEnd_Video_Back_To_Dashboard_Text, "Back to dashboard");

    #endregion

    #region Observable Properties
    public bool HasAgreementAnswer
    {
        get => _hasAgreementAnswer;
        set => SetProperty(ref _hasAgreementAnswer, value);
    }

    public bool HasAgreed
    {
        get => _hasAgreed;
        set => SetProperty(ref _hasAgreed, value);
    }

    public bool HasNotAgreed
    {
        get => _hasNotAgreed;
        set => SetProperty(ref _hasNotAgreed, value);
    }

    public FormattedString FormattedQuestion
    {
        get => _formattedQuestion;
        set => SetProperty(ref _formattedQuestion, value);
    }

    public FormattedString FormattedAdditionalInstructions
    {
        get => _formattedAdditionalInstructions;
        set => SetProperty(ref _formattedAdditionalInstructions, value);
    }

    public FormattedString FormattedTermsAndConditions
    {
        get => _formattedTermsAndConditions;
        set => SetProperty(ref _formattedTermsAndConditions, value);
    }

    public ImageSource VideoScreenCapture
    {
        get => _videoScreenCapture;
        set => SetProperty(ref _videoScreenCapture, value);
    }

    public bool HasVideoResponse
    {
        get => _hasVideoResponse;
        set => SetProperty(ref _hasVideoResponse, value);
    }

    public bool IsQualityInfoExpanded
    {
        get => _isQualityInfoExpanded;
        set
        {
            // The shape is rebuilt on every set, even when the value is unchanged. Expanded gives
            // radius 15 on the top-left and top-right corners and 0 on the bottom two; collapsed
            // makes all four corners square.
            SetProperty(ref _isQualityInfoExpanded, value);
            CornerRadiusShape = new RoundRectangle
            {
                CornerRadius = _isQualityInfoExpanded ? new Microsoft.Maui.CornerRadius(15,15,0,0) : new Microsoft.Maui.CornerRadius(0)
            };
        }
    }

    public string PrimaryButtonText
    {
        get => _primaryButtonText;
        set => SetProperty(ref _primaryButtonText, value);
    }

    public ICommand PrimaryButtonCommand
    {
        get => _primaryButtonCommand;
        set => SetProperty(ref _primaryButtonCommand, value);
    }

    /// <summary>
    /// Reports false whatever the agreement, recording or upload state is.
    /// </summary>
    public override bool HasStartedAnswering => false;

    public bool HasDeniedPermissions
    {
        get => _hasDeniedPermissions;
        set => SetProperty(ref _hasDeniedPermissions, value);
    }
    public bool HasTermsError
    {
        get => _hasTermsError;
        set => SetProperty(ref _hasTermsError, value);
    }
    public bool HasAdditionalInstructions
    {
        get => _hasAdditionalInstructions;
        set => SetProperty(ref _hasAdditionalInstructions, value);
    }

    public string SnackbarText
    {
        get => _snackbarText;
        set => SetProperty(ref _snackbarText, value);
    }

    public RoundRectangle CornerRadiusShape
    {
        get => _cornerRadiusShape;
        set => SetProperty(ref _cornerRadiusShape, value);
    }

    public string ResponsePromptText
    {
        get => _responsePromptText;
        set => SetProperty(ref _responsePromptText, value);
    }

    #endregion

    #region Life Cycle Methods
    /// <summary>
    /// Runs once through ExecuteMethod and builds the static content from the mission's first
    /// action. The button is set to terms acceptance at the end, so the screen starts at the
    /// consent step.
    /// </summary>
    public override void OnInit() => ExecuteMethod(() =>
    {
        base.OnInit();

        var action = Route.Mission.first_action;
        
        // With the fallback format and a mission worth 50 points, this yields "Record your
        // response for 50 points."
        ResponsePromptText = string.Format(Text_Mission_Response_Prompt_Format, Route.Mission.points);
        // The question is parsed from markdown at size 28 and the help text at size 12. The help
        // block is filled and flagged visible only when the help text is non-empty.
        FormattedQuestion = TextProcessor.ParseMarkDown(28f, action.openended_video.question);

        if (!string.IsNullOrEmpty(action.openended_video.help_text))
        {
            FormattedAdditionalInstructions = TextProcessor.ParseMarkDown(12f, action.openended_video.help_text);
            HasAdditionalInstructions = true;
        }
        // Black is looked up once and shared by the three plain spans. The two link spans use the
        // blue resource, and each carries a tap recognizer bound to its own navigation command.
        var blackBrush = ResourcesUtility.GetColorResource("Black", Colors.Black);
        FormattedTermsAndConditions = new FormattedString
        {
            Spans =
            {
                new Span
                {
                    // Every span turns off font auto scaling, so the legal sentence keeps fixed
                    // sizes when the system text size changes.
                    TextColor = blackBrush,
                    Text = Text_Terms_And_Conditions_Prefix,
                    FontAutoScalingEnabled = false
                },
                new Span
                {
                    TextColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9")),
                    Text = Text_Privacy_Policy,
                    GestureRecognizers =
                        {
                            new TapGestureRecognizer
                            {
                                // Tapping the privacy policy span runs
                                // NavigateToPrivacyPolicyCommand.
                                Command = NavigateToPrivacyPolicyCommand
                            }
                        },
                    FontAutoScalingEnabled = false
                },
                new Span
                {
                    TextColor = blackBrush,
                    Text = Text_And,
                    FontAutoScalingEnabled = false
                },
                new Span
                {
                    TextColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9")),
                    Text = Text_Video_Faqs,
                    GestureRecognizers =
                        {
                            new TapGestureRecognizer
                            {
                                // Tapping the FAQ span runs NavigateToVideoFaqsAsync, which opens
                                // the FAQ web page.
                                Command = NavigateToVideoFaqsCommand
                            }
                        },
                    FontAutoScalingEnabled = false
                },
                new Span
                {
                    TextColor = blackBrush,
                    Text = Text_Terms_And_Conditions_Period,
                    FontAutoScalingEnabled = false
                }
            }
        };
        // Sets square corners directly, matching the collapsed state, without going through the
        // IsQualityInfoExpanded setter.
        CornerRadiusShape = new RoundRectangle
        {
            CornerRadius = new Microsoft.Maui.CornerRadius(0)
        };
        PrimaryButtonText = Text_Terms_Acceptance_Button;
        PrimaryButtonCommand = ProcessTermsAcceptanceCommand;
    });

    /// <summary>
    /// Runs on each appearance, so a permission changed in system settings is picked up when the
    /// page shows again.
    /// </summary>
    public override void OnAppearing() => ExecuteMethodAsync(async () =>
    {
        base.OnAppearing();
        await GetPermissionsStatusesAsync();

        // A permission counts as denied here only if the OS reports Denied and the app has already
        // shown its own request for it. Example: camera Denied but never prompted, microphone
        // Granted gives false, leaving the prompt to RequestPermissionsAsync.
        HasDeniedPermissions = (_cameraPermissionStatus == PermissionStatus.Denied && AppPreferencesUtility.HasShownCameraPermission()) ||
            (_microphonePermissionStatus == PermissionStatus.Denied && AppPreferencesUtility.HasShownMicrophonePermission());

        // The denied state wins. Otherwise the button returns to terms acceptance only while no
        // recording exists, so the Submit state survives coming back to the page.
        if(HasDeniedPermissions)
        {
            PrimaryButtonText = Text_Update_Settings;
            PrimaryButtonCommand = UpdateSettingsCommand;
        }
        else if(!HasVideoResponse)
        {
            PrimaryButtonCommand = ProcessTermsAcceptanceCommand;
            PrimaryButtonText = Text_Terms_Acceptance_Button;
        }

        // Tracks a view on every appearance, not only the first.
        API.SegmentAnalytics.TrackRecordingQuestionViewed(Route.Mission);
    });
    #endregion

    #region Private Methods
    /// <summary>
    /// Gets the current video recording related permisssions
    /// </summary>
    protected Task GetPermissionsStatusesAsync() => ExecuteMethodAsync(async () =>
    {
        // Reads both statuses one after the other without prompting the user; the results only
        // update the cached fields.
        _cameraPermissionStatus = await API.ViewPlatform.CheckCameraPermissionStatusAsync();
        _microphonePermissionStatus = await API.ViewPlatform.CheckMicrophonePermissionStatusAsync();
    });
    /// <summary>
    /// Requests the necessary permissions from the OS
    /// </summary>
    protected Task RequestPermissionsAsync() => ExecuteMethodAsync(async () =>
    {
        // Each permission is prompted at most once. The preference flag is written before the
        // prompt, so a dismissed or failed prompt is not retried, and a later Denied status counts
        // as refusal in OnAppearing. The tracked tap records whether the result was Granted.
        if (_cameraPermissionStatus != PermissionStatus.Granted && !AppPreferencesUtility.HasShownCameraPermission())
        {
            AppPreferencesUtility.SetHasShownCameraPermission(true);
            _cameraPermissionStatus = await API.ViewPlatform.RequestCameraPermissionAsync();
            var isUserAllowed = _cameraPermissionStatus == PermissionStatus.Granted;
            API.SegmentAnalytics.TrackInAppPermissionPopupTapped("camera", isUserAllowed, Action);
        }

        if (_microphonePermissionStatus != PermissionStatus.Granted && !AppPreferencesUtility.HasShownMicrophonePermission())
        {
            AppPreferencesUtility.SetHasShownMicrophonePermission(true);
            _microphonePermissionStatus = await API.ViewPlatform.RequestMicrophonePermissionAsync();
            var isUserAllowed = _microphonePermissionStatus == PermissionStatus.Granted;
            API.SegmentAnalytics.TrackInAppPermissionPopupTapped("microphone", isUserAllowed, Action);
        }
    });
    #endregion

    #region Commands
    /// <summary>
    /// The user wants to agree to use their information
    /// </summary>
    protected Command? _agreeToUseCommand;
    /// <summary>
    /// The command is created on first access and the same instance is reused; the other commands
    /// below follow this pattern.
    /// </summary>
    public Command AgreeToUseCommand => _agreeToUseCommand ??= new Command(AgreeToUse);
    /// <summary>
    /// Records consent and clears the validation error. Only the button text changes; the command
    /// stays whatever it was.
    /// </summary>
    public void AgreeToUse() => ExecuteMethod(() =>
    {
        HasAgreementAnswer = true;
        HasAgreed = true;
        HasNotAgreed = false;
        HasTermsError = false;
        PrimaryButtonText = Text_Terms_Acceptance_Button;
    });

    /// <summary>
    /// The user wants to take them back to the dashboard due to not wanting to use their information
    /// </summary>
    protected Command? _notAgreeToUseCommand;
    public Command NotAgreeToUseCommand => _notAgreeToUseCommand ??= new Command(NotAgreeToUse);
    /// <summary>
    /// Records refusal and changes the button to back-to-dashboard wording. The command is left
    /// alone, so ProcessTermsAcceptanceAsync sees HasNotAgreed and calls SkipAsync.
    /// </summary>
    public void NotAgreeToUse() => ExecuteMethod(() =>
    {
        HasAgreementAnswer = true;
        HasAgreed = false;
        HasNotAgreed = true;
        HasTermsError = false;
        PrimaryButtonText = Text_Back_To_Dashboard;
    });

    /// <summary>
    /// Takes the user directly to the apps settings UI
    /// </summary>
    protected Command? _updateSettingsCommand;
    public Command UpdateSettingsCommand => _updateSettingsCommand ??= new Command(UpdateSettings);
    /// <summary>
    /// Opens this app's page in the system settings. OnAppearing re-reads the permission statuses
    /// when the user comes back.
    /// </summary>
    public void UpdateSettings() => ExecuteMethod(() =>
    {
        AppInfo.ShowSettingsUI();
        API.SegmentAnalytics.TrackUpdateSettingsTapped(Route.Mission);
    });

    /// <summary>
    /// Deletes the users video response
    /// </summary>
    protected IAsyncRelayCommand? _deleteVideoCommand;
    public IAsyncRelayCommand DeleteVideoCommand => _deleteVideoCommand ??= new AsyncRelayCommand(DeleteVideoAsync);
    /// <summary>
    /// The parameterless form serves DeleteVideoCommand and runs as a plain delete, with delete
    /// wording and delete tracking.
    /// </summary>
    public Task<bool> DeleteVideoAsync() => ExecuteFunctionAsync(async () =>
    {
        return await DeleteVideoAsync(false);
    });

    /// <summary>
    /// Deletes the users video response
    /// </summary>
    public Task<bool> DeleteVideoAsync(bool isRetake) => ExecuteFunctionAsync(async () =>
    {
        // The confirmation dialog appears only when a file exists at the stored path. If
        // _videoData is null or the file is gone, the dialog is skipped, state is reset and true
        // is returned. Cancelling returns false and changes nothing. isRetake swaps the title,
        // message and button to retake wording.
        if(File.Exists(_videoData?.FullPath))
        {
            var confirmTitle = Text_Confirm_Delete_Title;
            if(isRetake)
            {
                confirmTitle = Text_Confirm_Retake_Title;
            }
            var confirmDelete = Text_Confirm_Delete;
            if(isRetake)
            {
                confirmDelete = Text_Confirm_Retake;
            }
            string confirmButton = Text_Delete;
            if(isRetake)
            {
                confirmButton = Text_Retake;
            }
            if(await API.Dialogs.ConfirmAsync(confirmDelete, confirmTitle, confirmButton, Text_Cancel))
            {
                File.Delete(_videoData?.FullPath);
            }
            else
            {
                return false;
            }
        }

        // After a delete, or when no file existed, the screen returns to the consent step: the
        // button is back to terms acceptance and the thumbnail is cleared. Delete analytics are
        // sent only for a plain delete, not for a retake.
        PrimaryButtonCommand = ProcessTermsAcceptanceCommand;
        PrimaryButtonText = Text_Terms_Acceptance_Button;
        HasVideoResponse = false;
        VideoScreenCapture = null;
        if (!isRetake)
        {
            API.SegmentAnalytics.TrackRecordingDeleteTapped(Route.Mission);
        }
        return true;
    });

    /// <summary>
    /// Redirects the user to retake their video response
    /// </summary>
    protected IAsyncRelayCommand? _retakeVideoCommand;
    public IAsyncRelayCommand RetakeVideoCommand => _retakeVideoCommand ??= new AsyncRelayCommand(RetakeVideoAsync);
    /// <summary>
    /// Stops if the retake confirmation is cancelled. Otherwise it opens the camera modal directly,
    /// without checking consent or permissions again, and tracks the retake after the awaited modal
    /// call.
    /// </summary>
    public Task RetakeVideoAsync() => ExecuteMethodAsync(async () =>
    {
        if(!await DeleteVideoAsync(true))
        {
            return;
        }
        var parameters = new VideoOpenEndCameraParameters
        {
            VideoHandler = this,
            Mission = Route.Mission
        };

        await Navigation.ShowModalAsync<ActionVideoOpenEndedCameraPage, VideoOpenEndCameraParameters>(parameters, true);
        API.SegmentAnalytics.TrackRecordingRetakeTapped(Route.Mission);
    });

    /// <summary>
    /// Shows the uploading text and marks the view as submitting, then uploads the stored file for
    /// this action. A missing URL ends in an error snackbar; a URL leads to building the response
    /// and passing it to ProcessSubmitAsync. The finally block clears IsSubmitting on every exit,
    /// including exceptions.
    /// </summary>
    public override Task SubmitAsync() => ExecuteMethodAsync(async () =>
    {

        try
        {
            SnackbarText = Text_Uploading;
            IsSubmitting = true;

            var uploadResult = await MissionProtocol.UploadVideoForActionAsync(Route.Mission, Action.action_id, _videoData.FullPath);

            // The upload counts as failed when UploadFile is null or its url is null or empty,
            // whatever ErrorCode says.
            if (string.IsNullOrEmpty(uploadResult.UploadFile?.url))
            {
                var message = "";
                // Only SizeTooLarge gets its own message. Every other code falls to the connection
                // error text.
                switch (uploadResult.ErrorCode)
                {
                    case VideoUploadErrorCode.SizeTooLarge:
                        message = Text_SizeTooLargeMessage;
                        break;
                    default:
                        message = Text_UploadErrorMessage;
                        break;
                }

                IsSubmitting = false;

                // The size is divided by 1024 and suffixed with kb; 2,097,152 gives "2048kb". The
                // error message is passed along with the text shown to the user.
                API.SegmentAnalytics.TrackVideoUploadError(
                    Route.Mission,
                    $"{(uploadResult.VideoSize / 1024)}kb",
                    uploadResult.ErrorMessage,
                    message);

                await DisplaySnackbarAsync(message, null);
                return;
            }

            // The response ties together the action and its answer id, the mission's monadic
            // variant and the correlation data. legal_id_opted_in takes the action's required
            // legal id, and videos holds the single uploaded file's id and url.
            var responseInput = new ActionResponseInput
            {
                action_id = Action.action_id,
                answer_id = Action.openended_video.answer_id,
                monadic_variant_id = Route.Mission.monadic_variant_id,
                correlation_data = Action.correlation_data,
                legal_id_opted_in = Action.openended_video.required_legal_id,
                videos = new List<UploadedVideo>() { new UploadedVideo() { id = uploadResult.UploadFile.id, url = uploadResult.UploadFile.url } }.ToArray()
            };

            // Unlike the error path, success reports "Not Set" when the size is zero or less.
            var size = "Not Set";
            if (uploadResult.VideoSize > 0)
            {
                size = $"{uploadResult.VideoSize / 1024}kb";
            }

            API.SegmentAnalytics.TrackRecordingSubmitted(Route.Mission, size);

            // ProcessSubmitAsync is awaited inside the try, so IsSubmitting stays true until it
            // finishes.
            await ProcessSubmitAsync(responseInput);
        }
        finally
        {
            IsSubmitting = false;
        }
    });

    protected IAsyncRelayCommand? _playCommand;
    public IAsyncRelayCommand PlayCommand => _playCommand ??= new AsyncRelayCommand(PlayAsync);
    /// <summary>
    /// Tracks the play before opening the viewer modal on the stored file path.
    /// </summary>
    public Task PlayAsync() => ExecuteMethodAsync(async () =>
    {
        API.SegmentAnalytics.TrackRecordingPlayed(Route.Mission);
        var videoOpenEndedParams = new ViewVideoModalParameters() { VideoFilePath = _videoData.FullPath };
        await Navigation.ShowModalAsync<ViewVideoModal, ViewVideoModalParameters>(videoOpenEndedParams, true);
    });

    private IAsyncRelayCommand? _processTermsAcceptanceCommand;
    public IAsyncRelayCommand ProcessTermsAcceptanceCommand => _processTermsAcceptanceCommand ??= new AsyncRelayCommand(ProcessTermsAcceptanceAsync);
    /// <summary>
    /// No choice shows the error and tracks a validation event. Refusal skips the action. Consent
    /// with both permissions already granted opens the camera and returns. Otherwise it requests
    /// what is missing, and if either is still not granted it switches to the settings state. Only
    /// the path where both requests succeeded reaches the code after these branches.
    /// </summary>
    protected Task ProcessTermsAcceptanceAsync() => ExecuteMethodAsync(async () =>
    {
        if (!HasAgreementAnswer)
        {
            HasTermsError = true;
            API.SegmentAnalytics.TrackValidationErrorViewed(Text_Terms_Acceptance, "Video Open Ended", Route.Mission, Action);
            return;
        }
        else
        {
            if (HasNotAgreed)
            {
                await SkipAsync();
                return;
            }
            else
            {
                if (_cameraPermissionStatus == PermissionStatus.Granted && _microphonePermissionStatus == PermissionStatus.Granted)
                {
                    var parameters = new VideoOpenEndCameraParameters
                    {
                        VideoHandler = this,
                        Mission = Route.Mission
                    };
                    await Navigation.ShowModalAsync<ActionVideoOpenEndedCameraPage, VideoOpenEndCameraParameters>(parameters, true);
                    return;
                }
                else
                {
                    await RequestPermissionsAsync();
                    if (_cameraPermissionStatus != PermissionStatus.Granted || _microphonePermissionStatus != PermissionStatus.Granted)
                    {
                        PrimaryButtonText = Text_Update_Settings;
                        PrimaryButtonCommand = UpdateSettingsCommand;
                        HasDeniedPermissions = true;
                        return;
                    }
                }
            }
        }

        // On iOS, the path that has just requested permissions waits one second before opening the
        // camera. The already-granted path returned earlier and does not wait.
        if (IsIOS)
        {
            await Task.Delay(1000);
        }

        //If we make it here we should have all the required permissions
        var videoOpenEndedParameters = new VideoOpenEndCameraParameters
        {
            VideoHandler = this,
            Mission = Route.Mission
        };
        await Navigation.ShowModalAsync<ActionVideoOpenEndedCameraPage, VideoOpenEndCameraParameters>(videoOpenEndedParameters, true);
    });


    private IAsyncRelayCommand? _navigateToVideoFaqsCommand;
    public IAsyncRelayCommand NavigateToVideoFaqsCommand => _navigateToVideoFaqsCommand ??= new AsyncRelayCommand(NavigateToVideoFaqsAsync);
    protected Task NavigateToVideoFaqsAsync() => ExecuteMethodAsync(async () =>
    {
        // Opens the URL held in AppAssumptions.URL_BIOMETRIC_DATA_POLICY. The title is the literal
        // "Video FAQs", not the localized Text_Video_Faqs.
        await NavigateToWebAsync(AppAssumptions.URL_BIOMETRIC_DATA_POLICY, "Video FAQs");
    });
    #endregion


    #region IVideoHandler
    /// <summary>
    /// The camera page calls this through IVideoHandler. It stores the file, builds a thumbnail
    /// from its path and flags the response as present, then switches the primary button to
    /// SubmitCommand with submit wording.
    /// </summary>
    public Task HandleVideoAsync(FileResult videoData) => ExecuteMethodAsync(async () =>
    {
        _videoData = videoData;

        var screenCap = await API.ViewPlatform.GenerateThumbnailAsync(videoData.FullPath);
        VideoScreenCapture = screenCap;
        HasVideoResponse = true;

        PrimaryButtonCommand = SubmitCommand;
        PrimaryButtonText = Text_Submit;
    });
    #endregion
}
