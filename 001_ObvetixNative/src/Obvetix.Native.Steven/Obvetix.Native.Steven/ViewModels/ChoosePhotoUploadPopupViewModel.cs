/*
 * Declares a popup view model that adds nothing to its generic base.
 */
using Obvetix.Native.Core.Parameters;

namespace Obvetix.Native.ViewModels;

public class ChoosePhotoUploadPopupViewModel : BaseViewModel<ChoosePhotoUploadParameters>
{
}
