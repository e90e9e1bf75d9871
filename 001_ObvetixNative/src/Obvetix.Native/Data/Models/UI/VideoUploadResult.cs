using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI
{
    /// <summary>
    /// The outcome of uploading an answer's video: the uploaded file, or why it failed.
    /// </summary>
    public class VideoUploadResult
    {
        public UploadedFile UploadFile { get; set; }
        public VideoUploadErrorCode ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public long VideoSize { get; set; }
    }
}
