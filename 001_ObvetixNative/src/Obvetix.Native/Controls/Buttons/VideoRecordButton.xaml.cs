/*
 * A record button control that starts and stops video recording on tap. While recording, it ticks
 * once a second to show elapsed time as m:ss, fill a progress indicator toward the maximum length
 * and change colors as time passes. A tap runs TapCommand and then ToggleRecording, which flips
 * IsRecording and reports the new state and length through RecordingToggledCommand. Starting a
 * recording arms a dispatcher timer that calls ProcessRecordingTimer until it returns false, which
 * happens once recording stops or the maximum length is passed. A start time of DateTime.MinValue
 * marks that the next tick is the first of a new recording.
 */
using System.Reactive;
using System.Security.Cryptography;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;

namespace Obvetix.Native.Controls.Buttons;

public partial class VideoRecordButton : Obvetix.Native.Core.Elements.BaseContentView
{
    /// <summary>
    /// Whole seconds after which the progress color turns to the warning color; up to and including
    /// this value it keeps the normal color.
    /// </summary>
    private const int MAX_RECORDING_TIME_BEFORE_NOTIFICATION = 105;
    
    private readonly Color _warningProgressColor;
    private readonly Color _normalProgressColor;
    private readonly Color _disabledProgressColor;
    
    /// <summary>
    /// Floored elapsed seconds of the current recording. The tap guard reads it and the toggle args
    /// carry it; it is reset to 0 on stop.
    /// </summary>
    private double _recordingSeconds = 0;

    private DateTime _recordingStartTime;
    /// <summary>
    /// Set on the first tick to the start time plus the maximum length; once a tick sees the clock
    /// past it, recording is stopped.
    /// </summary>
    private DateTime _maxRecordingStopTime;
    private bool _isRecording;
    private string? _recordingTimeDisplay;
    
    private float _currentProgress;
    private Color _progressColor;

    public VideoRecordButton() : base(nameof(VideoRecordButton))
    {
        InitializeComponent();
        
        _normalProgressColor = ResourcesUtility.GetColorResource("VideoRecordingProgressColor", Color.FromArgb("#3589F9"));
        _warningProgressColor = ResourcesUtility.GetColorResource("VideoRecordingWarningColor", Color.FromArgb("#FF5F57"));
        _disabledProgressColor = ResourcesUtility.GetColorResource("White", Colors.White);
        
        // MinValue means no recording has had its first tick yet.
        _recordingStartTime = DateTime.MinValue;
    }

    /// <summary>
    /// Because the binding mode is one way to source, each tick pushes elapsed seconds out to the
    /// binding source.
    /// </summary>
    public static readonly BindableProperty CurrentRecordingSecondsProperty = BindableProperty.Create(
        nameof(CurrentRecordingSeconds), typeof(double), typeof(VideoRecordButton),
        defaultValue: null, defaultBindingMode: BindingMode.OneWayToSource);

    public double CurrentRecordingSeconds
    {
        get => (double)GetValue(CurrentRecordingSecondsProperty);
        set => SetValue(CurrentRecordingSecondsProperty, value);
    }

    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(
        nameof(TapCommand), typeof(Command), typeof(VideoRecordButton),
        defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    
    public Command? TapCommand
    {
        get => (Command)GetValue(TapCommandProperty);
        set => SetValue(TapCommandProperty, value);
    }
    
    public static readonly BindableProperty RecordingToggledCommandProperty = BindableProperty.Create(
        nameof(RecordingToggledCommand), typeof(Command<VideoRecordingCommandArgs>), typeof(VideoRecordButton),
        defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    
    public Command<VideoRecordingCommandArgs>? RecordingToggledCommand
    {
        get => (Command<VideoRecordingCommandArgs>)GetValue(RecordingToggledCommandProperty);
        set => SetValue(RecordingToggledCommandProperty, value);
    }
    
    public bool IsRecording
    {
        get => _isRecording;
        set
        {
            SetProperty(ref _isRecording, value);
        }
    }

    public string? RecordingTimeDisplay
    {
        get => _recordingTimeDisplay;
        set => SetProperty(ref _recordingTimeDisplay, value);
    }

    public float CurrentProgress { 
        get => _currentProgress;
        set => SetProperty(ref _currentProgress, value);
    }
    
    public Color ProgressColor {
        get => _progressColor;
        set => SetProperty(ref _progressColor, value);
    }
    
    private void TapGestureRecognizer_Tapped(object? sender, EventArgs e)
    {
        ExecuteMethod(nameof(TapGestureRecognizer_Tapped), () =>
        {
            // A tap that would stop a recording shorter than the minimum length is ignored, so no
            // command runs and the state stays unchanged.
            if (IsRecording && _recordingSeconds < AppAssumptions.MINIMUM_VIDEO_RECORDING_LENGTH_IN_SECONDS)
            {
                return;
            }
            
            TapCommand?.Execute(null);
            ToggleRecording();
        });
    }
    
    private void ToggleRecording()
    {
        ExecuteMethod(nameof(ToggleRecording), () =>
        {
            IsRecording = !IsRecording;
            
            // The length is read before the reset below. A stop therefore reports the elapsed
            // seconds, while a start reports the 0 left by the previous reset or the initial
            // value.
            var commandParameter = new VideoRecordingCommandArgs
            {
                IsRecording = IsRecording,
                RecordingLengthInSeconds = _recordingSeconds
            };
            
            RecordingToggledCommand?.Execute(commandParameter);
            
            if (IsRecording)
            {
                ProgressColor = _disabledProgressColor;
                backgroundEllipse.Opacity = 0.1d; 
                StartRecordingTimeTimer();
            }
            else
            {
                // Putting the start time back to MinValue makes the next recording's first tick
                // set a fresh start and stop time.
                _recordingStartTime = DateTime.MinValue;
                _recordingSeconds = 0;
                CurrentProgress = 0;
                RecordingTimeDisplay = string.Empty;
                backgroundEllipse.Opacity = 1d;
                ProgressColor = _disabledProgressColor;
                boxView.BackgroundColor = _disabledProgressColor;
            }
        });
    }
    
    private void StartRecordingTimeTimer()
    {
        ExecuteMethod(nameof(StartRecordingTimeTimer), () =>
        {
            // Called once right away so the display shows 0:00 and the start time is set without
            // waiting a second for the timer.
            ProcessRecordingTimer();
            // The dispatcher repeats this every second until the callback returns false.
            Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () => ProcessRecordingTimer());
        });
    }

    private bool ProcessRecordingTimer()
    {
        return ExecuteFunction(nameof(ProcessRecordingTimer), () =>
        {
            // Returning false here ends the timer once recording has been turned off.
            if (!IsRecording)
            {
                return false;
            }

            var now = DateTime.Now;
            
            if (_recordingStartTime == DateTime.MinValue)
            {
                RecordingTimeDisplay = "0:00";
                _recordingStartTime = now;
                _maxRecordingStopTime = now.AddSeconds(AppAssumptions.MAX_VIDEO_RECORDING_LENGTH_IN_SECONDS);    
            }
            
            var timespan = now - _recordingStartTime;
            
            // Flooring keeps the count whole; for example, 4.9 seconds elapsed counts as 4.
            _recordingSeconds = Math.Floor(timespan.TotalSeconds);    
            CurrentRecordingSeconds = _recordingSeconds;
            RecordingTimeDisplay = timespan.ToString(@"m\:ss");

            //progress bar
            var progress  = (double)_recordingSeconds / AppAssumptions.MAX_VIDEO_RECORDING_LENGTH_IN_SECONDS;
            // Percent of the maximum length; for example, half the maximum elapsed gives 50.
            CurrentProgress = (float)(progress * 100);
            
            //Kill recording at max length
            if (now > _maxRecordingStopTime)
            {
                // Stops the same way a tap would, with TapCommand running before the toggle, but
                // skips the minimum-length check. Returning false below ends this timer.
                TapCommand?.Execute(null);
                
                ToggleRecording();
                return false;
            }
            
            // Below the minimum, the progress and box view stay in the disabled color. From the
            // minimum through 105 seconds, progress turns normal and the box turns warning. Past
            // 105 seconds, both show the warning color.
            if (_recordingSeconds < AppAssumptions.MINIMUM_VIDEO_RECORDING_LENGTH_IN_SECONDS)
            {
                ProgressColor = _disabledProgressColor;
                boxView.BackgroundColor = _disabledProgressColor;
            } else if (_recordingSeconds >= AppAssumptions.MINIMUM_VIDEO_RECORDING_LENGTH_IN_SECONDS && 
                       _recordingSeconds <= MAX_RECORDING_TIME_BEFORE_NOTIFICATION)
            {
                ProgressColor = _normalProgressColor;
                boxView.BackgroundColor = _warningProgressColor;
            }
            else
            {
                ProgressColor = _warningProgressColor;
                boxView.BackgroundColor = _warningProgressColor;
            }

            return true;
        });
    }
}
