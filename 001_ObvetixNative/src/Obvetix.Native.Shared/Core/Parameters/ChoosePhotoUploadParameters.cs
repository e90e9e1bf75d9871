/*
 * Parameter bag for a photo-source prompt: four display strings, plus three commands the receiver
 * can bind to its cancel, capture and upload actions.
 */
using System.Windows.Input;

namespace Obvetix.Native.Core.Parameters;

public class ChoosePhotoUploadParameters
{
    public string Title { get; set; }
    public string Body { get; set; }
    public string TakePhotoText { get; set; }
    public string ChooseImageText { get; set; }
    
    public ICommand CancelPhotoUploadCommand { get; set; }
    public ICommand CapturePhotoCommand { get; set; }
    public ICommand UploadPhotoCommand { get; set; }
}
