namespace Obvetix.Native.Core.Interfaces;

/// <summary>
/// Marks the parameters a page is navigated to with.
/// </summary>
public interface IPageParameters
{
}
