/*
 * Defines a popup page whose constructor receives its view model and passes it to the generic base
 * popup class.
 */
using Obvetix.Native.ViewModels;
using Obvetix.Native.Core.Elements;
namespace Obvetix.Native.Modals;
public partial class ScreenShotWarningPopup : global::Obvetix.Native.Core.Elements.BasePopupPage<global::Obvetix.Native.ViewModels.ScreenShotWarningPopupViewModel>
{        public ScreenShotWarningPopup(global::Obvetix.Native.ViewModels.ScreenShotWarningPopupViewModel shotWarningPopupViewModel) : base(shotWarningPopupViewModel)
	{
		// This runs after the base constructor has received the view model, because C# always runs
		// base constructors first.
		InitializeComponent();
	}
}
