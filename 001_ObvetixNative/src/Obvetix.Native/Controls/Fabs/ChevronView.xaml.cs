/*
 * Renders a chevron glyph whose direction and color follow the bindable ChevronKind value, and
 * exposes a bindable TapCommand. Whenever ChevronKind changes, OnPropertyChanged calls
 * ApplyChevronVisual. That method resolves seven named color resources, maps the kind to an icon
 * and color pair, and writes them to the chevron element declared in the XAML. Both methods run
 * their bodies through the base class's ExecuteMethod wrapper, with no error callback passed.
 */
using System;
using System.Windows.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls.Fabs;

public partial class ChevronView : BaseContentView
{
	/// <summary>
	///  Backing BindableProperty for the TapCommand property.
	/// </summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty TapCommandProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("TapCommand", typeof(global::System.Windows.Input.ICommand), typeof(ChevronView), default, global::Microsoft.Maui.Controls.BindingMode.OneWay, default, default, default, default, default);

	/// <summary>
	///  Backing BindableProperty for the ChevronKind property.
	/// </summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty ChevronKindProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("ChevronKind", typeof(global::Obvetix.Native.Data.Models.UI.ChevronKind), typeof(ChevronView), default, global::Microsoft.Maui.Controls.BindingMode.OneWay, default, default, default, default, default);

	/// <summary>
	/// InitializeComponent creates the chevron element from the XAML, so it has to run before
	/// ApplyChevronVisual can write to it.
	/// </summary>
	public ChevronView() : base("ChevronView")
	{
		InitializeComponent();
	}

	public ICommand TapCommand
	{
		get => (ICommand)GetValue(TapCommandProperty);
		set => SetValue(TapCommandProperty, value);
	}

	public ChevronKind ChevronKind
	{
		get => (ChevronKind)GetValue(ChevronKindProperty);
		set => SetValue(ChevronKindProperty, value);
	}

	/// <summary>
	/// Seven down kinds, five left kinds and five right kinds are mapped; for example, right_blue
	/// yields the AngleRight glyph in the Blue resource color. Any other value, including one
	/// outside the enum, gives null and leaves the chevron's current text and color unchanged.
	/// </summary>
	protected void ApplyChevronVisual()
	{
		ExecuteMethod(nameof(ApplyChevronVisual), new Action(() =>
		{
			// All seven colors are resolved on every call, even though only one is used, and each
			// lookup names a resource key with a literal color supplied beside it.
			Color purpleBlue = ResourcesUtility.GetColorResource("PurpleBlue", Color.FromArgb("#A0A9E3"), null);
			Color greyBlue = ResourcesUtility.GetColorResource("GreyBlue", Color.FromArgb("#525777"), null);
			Color blue = ResourcesUtility.GetColorResource("Blue", Color.FromArgb("#2F80ED"), null);
			Color black = ResourcesUtility.GetColorResource("Black", Color.FromArgb("#000000"), null);
			Color white = ResourcesUtility.GetColorResource("White", Color.FromArgb("#FFFFFF"), null);
			Color mediumDarkGrey = ResourcesUtility.GetColorResource("MediumDarkGrey", Color.FromArgb("#9A99A1"), null);
			Color grey = ResourcesUtility.GetColorResource("Grey", Color.FromArgb("#BDBDBD"), null);

			(string Icon, Color Color)? visual = ChevronKind switch
			{
				ChevronKind.down_black => (ObveTixIcons.AngleDown, black),
				ChevronKind.down_blue => (ObveTixIcons.AngleDown, blue),
				ChevronKind.down_blue_grey => (ObveTixIcons.AngleDown, greyBlue),
				ChevronKind.down_grey => (ObveTixIcons.AngleDown, grey),
				ChevronKind.down_white => (ObveTixIcons.AngleDown, white),
				ChevronKind.down_purple_blue => (ObveTixIcons.AngleDown, purpleBlue),
				ChevronKind.down_dark_grey => (ObveTixIcons.AngleDown, mediumDarkGrey),
				ChevronKind.left_black => (ObveTixIcons.AngleLeft, black),
				ChevronKind.left_blue => (ObveTixIcons.AngleLeft, blue),
				ChevronKind.left_blue_grey => (ObveTixIcons.AngleLeft, greyBlue),
				ChevronKind.left_grey => (ObveTixIcons.AngleLeft, grey),
				ChevronKind.left_white => (ObveTixIcons.AngleLeft, white),
				ChevronKind.right_black => (ObveTixIcons.AngleRight, black),
				ChevronKind.right_blue => (ObveTixIcons.AngleRight, blue),
				ChevronKind.right_blue_grey => (ObveTixIcons.AngleRight, greyBlue),
				ChevronKind.right_grey => (ObveTixIcons.AngleRight, grey),
				ChevronKind.right_white => (ObveTixIcons.AngleRight, white),
				_ => null
			};

			if (visual == null)
			{
				return;
			}

			chevron.Text = visual.Value.Icon;
			chevron.TextColor = visual.Value.Color;
		}), default(Action<Exception>), false);
	}

	protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
	{
		ExecuteMethod(nameof(OnPropertyChanged), new Action(() =>
		{
			base.OnPropertyChanged(propertyName);
			// Base handling runs first, and the visual is refreshed only when ChevronKind changes.
			// A view whose kind stays at its default value therefore never runs ApplyChevronVisual
			// and keeps whatever the XAML sets.
			if (propertyName == ChevronKindProperty.PropertyName)
			{
				ApplyChevronVisual();
			}
		}), default(Action<Exception>), false);
	}
}
