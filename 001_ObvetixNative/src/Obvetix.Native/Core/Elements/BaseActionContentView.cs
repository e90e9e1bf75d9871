/*
 * Abstract base for content views whose binding context is an IActionViewModel. ViewModel reads
 * BindingContext through an "as" cast, so it is null when the context is another type. Both
 * instruction views stay null unless a subclass overrides them. The appearing and disappearing
 * hooks only run empty bodies through ExecuteMethod.
 */
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Core.Elements
{
	public abstract class BaseActionContentView : BaseContentView
	{
		protected BaseActionContentView(string trackPrefix) : base(trackPrefix)
		{
		}

		public IActionViewModel ViewModel
		{
			get => BindingContext as IActionViewModel;
		}

		public virtual Microsoft.Maui.Controls.View DefaultInstructionsView { get; }

		public virtual Microsoft.Maui.Controls.View ScrolledInstructionsView { get; }

		public virtual void OnAppearing()
		{
			ExecuteMethod(nameof(OnAppearing), () =>
			{
			});
		}

		public virtual void OnDisappearing()
		{
			ExecuteMethod(nameof(OnDisappearing), () =>
			{
			});
		}
	}
}
