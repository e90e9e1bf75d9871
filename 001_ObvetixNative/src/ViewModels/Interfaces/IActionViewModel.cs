/*
 * Defines the shared view-model surface for action pages. It covers colour, texts, formatted
 * question and instruction text, preroll state, the submit button loading state, and async
 * commands for preroll, submit, cancel, skip and flagging. It extends IBaseViewModel for
 * appearance hooks and INotifyPropertyChanged so bindings see updates.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.ViewModels.Interfaces;

public interface IActionViewModel : IBaseViewModel, INotifyPropertyChanged
{
	Color ActionColor { get; }

	string Text_Mission_Kind { get; }
	string Text_General_Submit { get; }
	string Text_General_Skip { get; }

	FormattedString QuestionText { get; }
	FormattedString InstructionText { get; }

	ViewLinkDisplayTypeOption PrerollDisplayType { get; }
	bool IsPrerollVisible { get; }

	ButtonLoadingState ButtonLoadingState { get; }

	Task? ButtonAnimationTask { get; set; }

	IAsyncRelayCommand PrerollTappedCommand { get; }
	IAsyncRelayCommand SubmitCommand { get; }
	IAsyncRelayCommand CancelCommand { get; }
	IAsyncRelayCommand SkipCommand { get; }

	bool IsDoublePointsSurvey { get; set; }
	bool IsProfileSurvey { get; set; }

	IAsyncRelayCommand FlagMissionCommand { get; }

	bool IsSubmitting { get; }
}
