namespace Obvetix.Native.Controls.Buttons;

/// <summary>
/// What VideoRecordButton passes to its RecordingToggledCommand: whether it now records, and for how long it has.
/// </summary>
public class VideoRecordingCommandArgs
{
	public bool IsRecording { get; set; }

	public double RecordingLengthInSeconds { get; set; }
}
