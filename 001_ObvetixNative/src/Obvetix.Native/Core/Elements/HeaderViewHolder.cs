namespace Obvetix.Native.Core.Elements;

/// <summary>
/// The place at the top of a max-diff question that holds its header row.
/// </summary>
public class HeaderViewHolder : ContentView
{
}
