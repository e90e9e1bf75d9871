namespace Obvetix.Native.Core
{
    public static class GuidExtensions
    {
        /// <summary>
        /// The short code shown on a mission image (and sent with its analytics) that tells where a copy of it came from.
        /// </summary>
        public static string AsImageAttribution(this Guid id)
        {
            return id.ToString("N").Substring(0, 8).ToUpperInvariant();
        }
    }
}
