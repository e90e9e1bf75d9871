using AppsFlyerSDK;
using Obvetix.Native.Behaviors;
using Obvetix.Native.Constants;
using Obvetix.Native.Controls.KeyboardAccessory;
using Obvetix.Native.Controls.WebView;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.UI.Effects.EffectRoutes;
using Obvetix.Native.Core.UI.Effects.Implementations;
using Obvetix.Native.Core.MVVM.Navigation;
using Obvetix.Native.Data.Models.OptionsProvider.Enums;
using Obvetix.Native.Data.Models.Terms.Enums;
using Obvetix.Native.Messaging;
using Obvetix.Native.Messaging.Messages;
using Obvetix.Native.Navigation;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.Utils;
using Obvetix.Native.Utils.Validators;
using Obvetix.Native.ViewModels;
using Obvetix.Native.ViewModels.Interfaces;
using Mopups.Pages;
using Mopups.Services;
using Segment.Serialization;
using Sentry;

namespace Obvetix.Native.Pages;

public partial class CreateAccountPage : BaseContentPage<CreateAccountViewModel>, ILoginVisual
{
	public CreateAccountPage()
	{
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

    base.RegisterKeyboardAssociations( enLogin, enPassword );
    base.RegisterKeyboardAssociations( editorFirstName, editorLastName );
	}
}
