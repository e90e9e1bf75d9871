namespace Obvetix.Native.Data.Models
{
    /// <summary>
    /// A deep link the app was opened with: its kind (the link's host, e.g. "mission") and its data.
    /// </summary>
    public class DeepLinkResult
    {
        public string DeepLinkValue { get; set; }

        public string Data { get; set; }
    }
}
