/*
 * Hosts a settings-dashboard profile form whose footer progress bar is driven by its
 * ProfileFormShellViewModel through the IProfileFormShellVisual callbacks. The constructor creates
 * that view model with this page as its visual and makes it the binding context. On appearing, a
 * loading popup covers the view model's OnAppearing call. Static loaders wrap the address, parent
 * and save sub-fragments for templates. A width-change handler re-applies the last progress once
 * the bar's width is known.
 */
using System.ComponentModel;
using Obvetix.Native.Core;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Modals;
using Obvetix.Native.Pages.Profile.Fragments;
using Obvetix.Native.ViewModels.Fragments;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public partial class SettingsProfileFormShellFragment : SettingsDashboardFragment, IProfileFormShellVisual
{
	#region Properties

	public ProfileFormShellViewModel ViewModel { get; set; }

    #endregion
    #region Fields
    
    /// <summary>
    /// Last percentage given to SetProgressPercentage, kept so the fill can be recomputed after the
    /// background has a real width.
    /// </summary>
    private double _currentProgressPercent;

    #endregion
    #region Constructors and Destructors

    public SettingsProfileFormShellFragment(SettingsDashboardViewModel settingsDashboardViewModel) 
        : base(settingsDashboardViewModel, nameof(SettingsProfileFormShellFragment))
    {
        InitializeComponent();

        ViewModel = new ProfileFormShellViewModel(settingsDashboardViewModel, this);

        BindingContext = ViewModel;
    }

	#endregion
	#region Public Methods and Operators

	#region IProfileFormShellVisual

	public void HideProgressBar()
    {
        ExecuteMethod(nameof(HideProgressBar), () =>
		{
            // Hiding slides the footer 120 units down instead of collapsing it; ShowProgressBar
            // puts it back at offset 0.
            grdFooter.TranslationY = 120;
		});
    }

    public void ShowProgressBar()
    {
        ExecuteMethod(nameof(ShowProgressBar), () =>
        {
            grdFooter.TranslationY = 0;
        });
    }

    public void SetProgressPercentage(double percent)
    {
	    ExecuteMethodOnMainThread(nameof(SetProgressPercentage), () =>
	    {
	        _currentProgressPercent = percent;
	        
		    // percent is a fraction: a 300-wide background with 0.5 gives a 150 fill. Before
		    // layout Width is -1, so the result is negative, which the width handler detects.
		    var width = progressBackground.Width * percent;
			
		    progressFrame.WidthRequest = width;
	    });
    }

	#endregion
    #region Base Methods

    public override async Task OnAppearingAsync()
    {
        await ExecuteMethodAsync(nameof(OnAppearingAsync), async () =>
        {
            await base.OnAppearingAsync();

			try
			{
				await Navigation.ShowModalAsync(new LoadingPopup());

				ViewModel.OnAppearing();
			}
            finally
			{
				// In finally so the loading popup is removed even when OnAppearing throws.
				await API.PopupNavigation.PopAllIfNecessaryAsync();
			}
		});
    }

    public override async Task OnDisappearingAsync()
    {
        await ExecuteMethodAsync(nameof(OnDisappearingAsync), async () =>
        {
            await base.OnDisappearingAsync();

            ViewModel.OnDisappearing();
        });
    }

    #endregion
	#endregion
	#region Templates

	private static object LoadAddressTemplate()
	{
		var addressFragment = new AddressFragment();
		// The path resolves against the template item's context, so that item must expose
		// AddressViewModel.
		addressFragment.SetBinding(BindableObject.BindingContextProperty, nameof(ProfileShellFragmentInfo.AddressViewModel));

		return new ContentView
		{
			Margin = new Thickness(0, 20, 0, 0),
			Content = addressFragment
		};
	}

	private static object LoadParentTemplate()
	{
		var parentFragment = new ParentFragment();
		parentFragment.SetBinding(BindingContextProperty, nameof(ProfileShellFragmentInfo.ParentViewModel));

		return new ContentView
		{
			Margin = new Thickness(0, 20, 0, 0),
			Content = parentFragment,
		};
	}

	private static object LoadSaveTemplate()
	{
		var saveFragment = new SaveFragment();
		saveFragment.SetBinding(BindableObject.BindingContextProperty, nameof(ProfileShellFragmentInfo.SaveViewModel));

		return new ContentView
		{
			Margin = new Thickness(0, 20, 0, 0),
			Content = saveFragment
		};
	}

	#endregion
	#region Event Handlers

	private void ProgressBackground_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		ExecuteMethodOnMainThread(nameof(ProgressBackground_OnPropertyChanged), () =>
		{
			// This is a bit of a hack because the percentage is apparently evaluated before the progressFrame is 
			// visible and has a calculated WidthRequest. This will reset the progress which will result in the 
			// correct calculation happening

			if (e.PropertyName == nameof(Width) 
			    && _currentProgressPercent > 0 
			    && progressFrame.WidthRequest < 0)
			{
				// Recomputes only when a positive percent is stored and the earlier fill width
				// came out negative; a zero percent or a valid width is left alone.
				SetProgressPercentage(_currentProgressPercent);
			}
		});
	}

	#endregion
}
