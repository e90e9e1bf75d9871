/*
 * Account-creation page that loads its XAML layout on construction and, on every appearance, hands
 * two pairs of input controls to the base page's keyboard registration.
 */
using AppsFlyerSDK;
using Obvetix.Native.Behaviors;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.UITests.Data;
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

    // Each pair goes in its own call, after the base handler has run.
    base.RegisterKeyboardAssociations( enLogin, enPassword );
    base.RegisterKeyboardAssociations( editorFirstName, editorLastName );
	}
}
