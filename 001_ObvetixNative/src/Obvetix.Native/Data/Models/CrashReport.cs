namespace Obvetix.Native.Data.Models
{
    /// <summary>
    /// What is known of the crash that ended the last session.
    /// </summary>
    public class CrashReport
    {
        public string CrashID { get; set; }
        public DateTimeOffset AppStartTime { get; set; }
        public DateTimeOffset AppErrorTime { get; set; }
        public string StackTrace { get; set; }
    }
}
