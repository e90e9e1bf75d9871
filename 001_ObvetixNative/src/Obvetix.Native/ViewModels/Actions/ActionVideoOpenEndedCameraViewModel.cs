/*
 * View model for a screen that records a spoken video answer to a mission's open-ended question.
 * OnInit reads the video handler and mission from the navigation parameter and builds the
 * question, prompt and optional help text that the view binds to. It must run before any command,
 * because the commands use the fields it sets. Recording toggles and camera flips update bindable
 * state and send analytics events. A finished capture goes to the handler only when
 * VideoRecordingSeconds is above a minimum; otherwise, or when the view reports a failure, an
 * alert is shown and open popups are closed.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK.Models;
using System.Threading.Tasks;
using Obvetix.Native.Controls.Buttons;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Events;

namespace Obvetix.Native.ViewModels.Actions
{
    public class ActionVideoOpenEndedCameraViewModel : BaseViewModel<VideoOpenEndCameraParameters>
    {
        IVideoHandler _videoHandler;
        MissionSlimEx _mission;
        ActionSlim _action;
        bool _isRecording;
        CameraOptions _cameraOption;
        bool _isShowingInformation;
        bool _hasAdditionalInstructions;
        FormattedString _formattedQuestion;
        FormattedString _formattedAdditionalInstructions;
        /// <summary>
        /// Nothing in this class assigns this value, so it has to come in through the public setter
        /// before a capture completes, or VideoCapturedAsync will judge the clip by a stale length.
        /// </summary>
        double _videoRecordingSeconds;
        string _responsePromptText;

        /// <summary>
        /// OnInit passes this to string.Format with the mission's points, so any translation must
        /// keep the {0} placeholder. For example, with 50 points the default gives "Record your
        /// response for 50 points".
        /// </summary>
        public string Text_Mission_Video_Recording_Title_Message_Format { get { return API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Video_Recording_Title_Message_Format, "Record your response for {0} points"); } }
        public string Text_Mission_Video_Recording_Additional_Instructions_Title_Message { get { return API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Video_Recording_Additional_Instructions_Message, "Additional Instructions:"); } }
        /// <summary>
        /// VideoCapturedAsync shows this message when a clip is too short, so it covers any short
        /// capture, not only one where the screen turned off.
        /// </summary>
        public string Text_Mission_Video_Recording_Screen_Off_Message { get { return API.Language.Localize(I18NTokenSection.mission, I18NToken.Mission_Video_Recording_Screen_Off_Message, "Recording was stopped due to the screen being powered off."); } }

        public bool IsRecording
        {
            get { return _isRecording; }
            set { SetProperty(ref _isRecording, value); }
        }

        public CameraOptions CameraOption
        {
            get { return _cameraOption; }
            set { SetProperty(ref _cameraOption, value); }
        }

        public bool IsShowingInformation
        {
            get { return _isShowingInformation; }
            set { SetProperty(ref _isShowingInformation, value); }
        }

        public bool HasAdditionalInstructions
        {
            get { return _hasAdditionalInstructions; }
            set { SetProperty(ref _hasAdditionalInstructions, value); }
        }

        public FormattedString FormattedQuestion
        {
            get { return _formattedQuestion; }
            set { SetProperty(ref _formattedQuestion, value); }
        }

        public FormattedString FormattedAdditionalInstructions
        {
            get { return _formattedAdditionalInstructions; }
            set { SetProperty(ref _formattedAdditionalInstructions, value); }
        }

        public double VideoRecordingSeconds
        {
            get { return _videoRecordingSeconds; }
            set { SetProperty(ref _videoRecordingSeconds, value); }
        }

        public string ResponsePromptText
        {
            get { return _responsePromptText; }
            set { SetProperty(ref _responsePromptText, value); }
        }

        IAsyncRelayCommand _backCommand;
        /// <summary>
        /// The command is created on first access and then reused, so bindings always see the same
        /// instance.
        /// </summary>
        public IAsyncRelayCommand BackCommand => _backCommand ?? (_backCommand = new AsyncRelayCommand(BackAsync));
        protected Task BackAsync()
        {
            return ExecuteMethodAsync(nameof(BackAsync), async () =>
            {
                // Going back here only closes open popups. Nothing else on this screen is torn
                // down.
                await API.PopupNavigation.PopAllIfNecessaryAsync();
            });
        }

        Command<VideoRecordingCommandArgs> _videoRecordingToggledCommand;
        public Command<VideoRecordingCommandArgs> VideoRecordingToggledCommand => _videoRecordingToggledCommand ?? (_videoRecordingToggledCommand = new Command<VideoRecordingCommandArgs>(VideoRecordingToggled));
        public void VideoRecordingToggled(VideoRecordingCommandArgs args)
        {
            ExecuteMethod(nameof(VideoRecordingToggled), () =>
            {
                // The value is copied from the control's arguments instead of being inverted, so
                // the view model cannot drift out of step with the recorder.
                IsRecording = args.IsRecording;

                API.SegmentAnalytics.TrackRecordingToggled(_mission, CameraOption.ToString(), IsRecording);
            });
        }

        Command _flipCameraCommand;
        public Command FlipCameraCommand => _flipCameraCommand ?? (_flipCameraCommand = new Command(FlipCamera));
        public void FlipCamera()
        {
            ExecuteMethod(nameof(FlipCamera), () =>
            {
                // Any value other than Front switches to Front. So Front becomes Back, and Back or
                // anything else becomes Front.
                CameraOption = CameraOption == CameraOptions.Front ? CameraOptions.Back : CameraOptions.Front;

                API.SegmentAnalytics.TrackRecordingCameraToggled(_mission, CameraOption.ToString());
            });
        }

        Command _showInformationCommand;
        public Command ShowInformationCommand => _showInformationCommand ?? (_showInformationCommand = new Command(ShowInformation));
        public void ShowInformation()
        {
            ExecuteMethod(nameof(ShowInformation), () =>
            {
                // The panel starts visible because OnInit sets it to true, and each call flips it.
                IsShowingInformation = !IsShowingInformation;
            });
        }

        IAsyncRelayCommand<MediaCapturedEventArgs> _videoCapturedCommand;
        public IAsyncRelayCommand<MediaCapturedEventArgs> VideoCapturedCommand => _videoCapturedCommand ?? (_videoCapturedCommand = new AsyncRelayCommand<MediaCapturedEventArgs>(VideoCapturedAsync));
        protected Task VideoCapturedAsync(MediaCapturedEventArgs args)
        {
            return ExecuteMethodAsync(nameof(VideoCapturedAsync), async () =>
            {
                // The test is strictly greater than the minimum. A clip whose length exactly
                // equals the minimum takes the failure path.
                if (VideoRecordingSeconds > AppAssumptions.MINIMUM_VIDEO_RECORDING_LENGTH_IN_SECONDS)
                {
                    // Popups are closed before the video is handed off, so the handler runs
                    // without this screen's overlays on top.
                    await API.PopupNavigation.PopAllIfNecessaryAsync();

                    await _videoHandler.HandleVideoAsync(args.Video);
                }
                else
                {
                    // This calls the method directly rather than going through
                    // VideoCaptureFailedCommand, so the command's execution state is not involved.
                    await VideoCaptureFailedAsync(Text_Mission_Video_Recording_Screen_Off_Message);
                }
            });
        }

        IAsyncRelayCommand<string> _videoCaptureFailedCommand;
        public IAsyncRelayCommand<string> VideoCaptureFailedCommand => _videoCaptureFailedCommand ?? (_videoCaptureFailedCommand = new AsyncRelayCommand<string>(VideoCaptureFailedAsync));
        protected Task VideoCaptureFailedAsync(string message)
        {
            return ExecuteMethodAsync(nameof(VideoCaptureFailedAsync), async () =>
            {
                // A null, empty or whitespace-only message is replaced with the generic processing
                // error, so the alert never shows blank text.
                if (string.IsNullOrWhiteSpace(message))
                    message = Text_Generic_ErrorProcessing;

                await API.Dialogs.AlertAsync(message);
                // The alert task is awaited first, so popups close only after it completes.
                await BackAsync();
            });
        }

        public override void OnInit()
        {
            ExecuteMethod(nameof(OnInit), () =>
            {
                // The base class runs first, before Parameter is read below.
                base.OnInit();

                _videoHandler = Parameter.VideoHandler;
                _mission = Parameter.Mission;
                // Only the mission's first action is used. Its openended_video is dereferenced
                // below without a null check.
                _action = _mission.first_action;

                IsShowingInformation = true;

                CameraOption = CameraOptions.Front;
                // The value 14 is passed the same way for the help text below, so both are parsed
                // with the same argument.
                FormattedQuestion = TextProcessor.ParseMarkDown(14, _action.openended_video.question);
                ResponsePromptText = string.Format(Text_Mission_Video_Recording_Title_Message_Format, _mission.points);
                
                // IsNullOrEmpty lets whitespace-only help text count as present. When the text is
                // missing, HasAdditionalInstructions keeps its default of false.
                if (!string.IsNullOrEmpty(_action.openended_video.help_text))
                {
                    FormattedAdditionalInstructions = TextProcessor.ParseMarkDown(14, _action.openended_video.help_text);
                    HasAdditionalInstructions = true;
                }
            });
        }

        public override void OnAppearing()
        {
            ExecuteMethod(nameof(OnAppearing), () =>
            {
                base.OnAppearing();

                // Keeping the display on while this screen is visible prevents the screen-off case
                // that cuts recordings short.
                DeviceDisplay.Current.KeepScreenOn = true;

                API.SegmentAnalytics.TrackRecordingScreenViewed(_mission);
            });
        }

        public override void OnDisappearing()
        {
            ExecuteMethod(nameof(OnDisappearing), () =>
            {
                base.OnDisappearing();

                // This must undo the setting in OnAppearing. Without it, the device would stay
                // awake after the user leaves this screen.
                DeviceDisplay.Current.KeepScreenOn = false;
            });
        }
    }
}
