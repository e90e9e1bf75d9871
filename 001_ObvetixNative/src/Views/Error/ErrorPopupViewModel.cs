/*
 * Copies the title, body, button labels and button commands supplied in ErrorPopupParameters into
 * bindable properties, so a popup view can show the text and invoke the commands on tap.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core.AppPreferences;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.ViewModels;

public class ErrorPopupViewModel : BaseViewModel<ErrorPopupParameters>
{
	private string _title;
	public string Title { get => _title; set => SetProperty(ref _title, value); }
	private string _body;
	public string Body { get => _body; set => SetProperty(ref _body, value); }
	private string _primaryButtonText;
	public string PrimaryButtonText { get => _primaryButtonText; set => SetProperty(ref _primaryButtonText, value); }
	private string _secondaryButtonText;
	public string SecondaryButtonText { get => _secondaryButtonText; set => SetProperty(ref _secondaryButtonText, value); }
	private ICommand _primaryButtonCommand;
	public ICommand PrimaryButtonCommand { get => _primaryButtonCommand; set => SetProperty(ref _primaryButtonCommand, value); }
	private ICommand _secondaryButtonCommand;
	public ICommand SecondaryButtonCommand { get => _secondaryButtonCommand; set => SetProperty(ref _secondaryButtonCommand, value); }

	/// <summary>
	/// Runs base initialization first, then reads Parameter once; later reassignment of the
	/// parameter's properties is not reflected here unless OnInit runs again.
	/// </summary>
	public override void OnInit() => ExecuteMethod(nameof(OnInit), () =>
	{
		base.OnInit();

		Title = Parameter.Text_Title;
		Body = Parameter.Text_Body;
		PrimaryButtonCommand = Parameter.PrimaryButtonCommand;
		SecondaryButtonCommand = Parameter.SecondaryButtonCommand;
		PrimaryButtonText = Parameter.Text_PrimaryButton;
		SecondaryButtonText = Parameter.Text_SecondaryButton;
	});
}
