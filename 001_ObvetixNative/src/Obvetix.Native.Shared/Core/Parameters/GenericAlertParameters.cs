namespace Obvetix.Native.Core.Parameters;

/// <summary>
/// Icon and Image each have their own Has flag alongside the name string.
/// </summary>
public class GenericAlertParameters
{
    public string Title { get; set; }
    public string Body { get; set; }
    public string ButtonText { get; set; }
    public bool HasIcon { get; set; }
    public string Icon { get; set; }

    public bool HasImage { get; set; }
    public string Image { get; set; }

    /// <summary>
    /// Func to perform on the button tapped
    /// </summary>
    public Func<Task> ButtonFunc { get; set; }
}
