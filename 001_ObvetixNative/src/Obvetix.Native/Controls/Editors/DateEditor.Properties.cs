/*
 * Declares the date editor's bindable properties and reacts when three of them change. Locking
 * toggles IsEnabled and the lock icon's visibility together. A new Date is pushed into the month,
 * day and year fields only when it differs from InternalDate. Flipping the custom error flag
 * reruns the error and visual update.
 */
using Microsoft.Maui.Controls.Shapes;
using System.Windows.Input;
using Obvetix.Native.Controls.Interfaces;
using Microsoft.Maui.Animations;
using Obvetix.Native.Core.Elements;
using Color = Microsoft.Maui.Graphics.Color;

namespace Obvetix.Native.Controls.Editors;

using System;
using Microsoft.Maui.Controls;

public partial class DateEditor : BaseContentView, IComposeEntries
{
	/// <summary>
	/// Text color property
	/// </summary>
	public static readonly BindableProperty DateTextColorProperty =
		BindableProperty.Create(nameof(DateTextColor), typeof(Color), typeof(DefaultDropdownEditor));

	/// <summary>
	/// Label's background color property
	/// </summary>
	public static readonly BindableProperty EditorBackgroundColorProperty =
		BindableProperty.Create(nameof(EditorBackgroundColor), typeof(Color), typeof(DateEditor));

	/// <summary>
	/// Selected Date property
	/// </summary>
	public static readonly BindableProperty DateProperty =
		BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DateEditor),
			defaultValue: null,
			defaultBindingMode: BindingMode.TwoWay);

	/// <summary>
	/// OneWayToSource, so the editor writes its validity out to the bound source instead of reading
	/// it. Starts as false.
	/// </summary>
	public static readonly BindableProperty IsValidProperty =
		BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(DateEditor), false,
			BindingMode.OneWayToSource);

	/// <summary>
	/// When set to true, OnPropertyChanged disables the editor and shows the lock.
	/// </summary>
	public static readonly BindableProperty IsDateLockedProperty =
		BindableProperty.Create(nameof(IsDateLocked), typeof(bool), typeof(DateEditor), false);

	public static readonly BindableProperty MinDateAllowedProperty =
		BindableProperty.Create(nameof(MinDateAllowed), typeof(DateTime?), typeof(DateEditor));

	public static readonly BindableProperty MaxDateAllowedProperty =
		BindableProperty.Create(nameof(MaxDateAllowed), typeof(DateTime?), typeof(DateEditor));

	public static readonly BindableProperty LabelTextProperty =
		BindableProperty.Create(nameof(LabelText), typeof(string), typeof(DateEditor));

	/// <summary>
	/// Defaults to Done when not set.
	/// </summary>
	public static readonly BindableProperty ReturnTypeProperty =
		BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(DateEditor), ReturnType.Done);

	public static readonly BindableProperty ReturnCommandProperty =
		BindableProperty.Create(nameof(ReturnCommand), typeof(ICommand), typeof(DateEditor));

	public static readonly BindableProperty HintTextProperty =
		BindableProperty.Create(nameof(HintText), typeof(string), typeof(DateEditor), "");

	/// <summary>
	/// This <see cref="BindableProperty"/> is optional and allows developer to attach custom error message
	/// </summary>
	public static readonly BindableProperty HasCustomErrorProperty =
		BindableProperty.Create(nameof(HasCustomError), typeof(bool),
			typeof(DateEditor));

	/// <summary>
	/// Defaults to an empty string. It is paired with HasCustomError, whose changes trigger
	/// ApplyErrorsAndVisuals.
	/// </summary>
	public static readonly BindableProperty CustomErrorMessageProperty =
		BindableProperty.Create(nameof(CustomErrorMessage), typeof(string),
			typeof(DateEditor), "");

	protected override void OnPropertyChanged(string propertyName = null)
	{
		// Base handling runs first; the branches below only add editor-specific reactions for the
		// named properties.
		base.OnPropertyChanged(propertyName);

		if (propertyName == IsDateLockedProperty.PropertyName)
		{
			// The two flags always change together: locked means disabled with the lock shown, and
			// unlocked means enabled with it hidden.
			if (IsDateLocked)
			{
				IsEnabled = false;
				IsLockVisible = true;
			}
			else
			{
				IsEnabled = true;
				IsLockVisible = false;
			}
		}
		else if (propertyName == DateProperty.PropertyName)
		{
			// When Date already equals InternalDate, the fields are left as they are, so they are
			// rewritten only for a date they do not already hold.
			if (InternalDate != Date)
			{
				ApplyDateToMonthDayYearFields(Date);
			}
		}
		else if (propertyName == HasCustomErrorProperty.PropertyName)
		{
			// Runs whenever HasCustomError changes, whether it becomes true or false.
			ApplyErrorsAndVisuals();
		}
	}
}
