using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls.Editors;

[XamlFilePath("Controls/Editors/PipEditor.xaml")]
public partial class PipEditor : BaseContentView
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PipEditor"/> class.
	/// </summary>
	public PipEditor() : base(nameof(PipEditor))
	{
		InitializeComponent();

		// Runs after InitializeComponent because the pip ellipses only exist once the XAML has
		// loaded; the view starts with the first pip selected.
		ApplyActivePip(0);
	}

	/// <summary>
	/// Bindable property with propagation off for ActivePip.
	/// </summary>
	public static readonly BindableProperty ActivePipProperty = BindableProperty.Create(propertyName: nameof(ActivePip),
																					   returnType: typeof(int),
																					   declaringType: typeof(PipEditor),
																					   defaultValue: null,
																					   defaultBindingMode: BindingMode.OneWay,
																					   validateValue: null,
																					   propertyChanged: null,
																					   propertyChanging: null,
																					   coerceValue: null,
																					   defaultValueCreator: null);

	/// <summary>
	/// Gets or sets the value for the Active Pip.
	/// When bound to ViewModel, OneWay should be used so that UI changes (ie. scrolling) do not result in updates to the Viewmodel.
	/// </summary>
	public int ActivePip
	{
		get => (int)GetValue(ActivePipProperty);
		set => SetValue(ActivePipProperty, value);
	}

	/// <summary>
	/// Applies the active Pip to create a visual pagination indicator.
	/// </summary>
	/// <param name="activePip">Active pip.</param>
	public void ApplyActivePip(int activePip)
	{
		ExecuteMethod(nameof(ApplyActivePip), () =>
		{
			// Only 0, 1 and 2 map to pips; any other value leaves the pips as they were.
			switch (activePip)
			{
				case 0:
					ToggleUiAsSelected(PipZero);
					ToggleUiAsResting(PipOne);
					ToggleUiAsResting(PipTwo);
					break;
				case 1:
					ToggleUiAsSelected(PipOne);
					ToggleUiAsResting(PipZero);
					ToggleUiAsResting(PipTwo);
					break;
				case 2:
					ToggleUiAsSelected(PipTwo);
					ToggleUiAsResting(PipOne);
					ToggleUiAsResting(PipZero);
					break;
			}
		});
	}

	/// <summary>
	/// Transforms the BoxViews to visually appear like an Oval that is selected.
	/// </summary>
	/// <param name="pipBoxView">Pip box view.</param>
	private void ToggleUiAsSelected(Ellipse pipBoxView)
	{
		ExecuteMethod(nameof(ToggleUiAsSelected), () =>
		{
			var selectedColor = ResourcesUtility.GetColorResource("Purple", Color.FromArgb("#3252FF"));
			pipBoxView.BackgroundColor = selectedColor;
			// Selected pips are 12x12 and resting pips 8x8, so the active pip differs in size as
			// well as color.
			pipBoxView.HeightRequest = 12;
			pipBoxView.WidthRequest = 12;
		});
	}

	/// <summary>
	/// Transforms the BoxViews to visually appear like an Oval that is unselected.
	/// </summary>
	/// <param name="pipBoxView">Pip box view.</param>
	private void ToggleUiAsResting(Ellipse pipBoxView)
	{
		ExecuteMethod(nameof(ToggleUiAsResting), () =>
		{
			var restingColor = ResourcesUtility.GetColorResource("DarkGrey", Color.FromArgb("#808080"));
			pipBoxView.BackgroundColor = restingColor;
			pipBoxView.HeightRequest = 8;
			pipBoxView.WidthRequest = 8;
		});
	}

	/// <summary>
	/// Raised when the content has a property that has changed. Acts as an override for the OnPropertyChanged that implements in INotifyPropertyChanged.
	/// </summary>
	/// <param name="propertyName">Property name of the property that changed.</param>
	protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
	{
		ExecuteMethod(nameof(OnPropertyChanged), () =>
		{
			// The base call comes first so PropertyChanged still fires for every property, not
			// just ActivePip.
			base.OnPropertyChanged(propertyName);

			// The bindable property has no propertyChanged callback, so this override is the only
			// place a new ActivePip value redraws the pips. SetValue raises it only when the value
			// actually changes.
			if (propertyName == nameof(ActivePip))
			{
				ApplyActivePip(ActivePip);
			}
		});
	}
}
