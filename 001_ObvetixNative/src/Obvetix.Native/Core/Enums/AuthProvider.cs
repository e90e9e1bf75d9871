namespace Obvetix.Native.Core.Enums
{
    /// <summary>
    /// Authentication provider
    /// </summary>
    public enum AuthProvider
    {
        /// <summary>
        /// Values are pinned explicitly; the lowercase names show wherever the enum becomes text.
        /// </summary>
        email = 0,
        facebook = 1,
        apple = 2
    }
}
