/*
 * Shows one dashboard cell that is tapped to open it: the cell and its to-do view model come in
 * through bindable properties, and the tap handler passes the cell to that view model.
 */
using System;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Pages.Fragments.Dashboard;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CellFragment : BaseContentView
{
	/// <summary>
	/// Bindable so the hosting XAML can supply the cell; the Cell wrapper only reads and writes
	/// this value.
	/// </summary>
	public static readonly BindableProperty CellProperty =
		BindableProperty.Create(nameof(Cell), typeof(Cell), typeof(CellFragment));

	public Cell Cell
	{
		get => (Cell)GetValue(CellProperty);
		set => SetValue(CellProperty, value);
	}

	public static readonly BindableProperty ToDoProperty =
		BindableProperty.Create(nameof(ToDo), typeof(ToDoViewModel), typeof(CellFragment));

	public ToDoViewModel ToDo
	{
		get => (ToDoViewModel)GetValue(ToDoProperty);
		set => SetValue(ToDoProperty, value);
	}

	public CellFragment() : base(nameof(CellFragment))
	{
		InitializeComponent();
	}

	private async void Fragment_Tapped(object sender, EventArgs e)
	{
		await ExecuteMethodAsync(nameof(Fragment_Tapped), async () =>
		{
			await ToDo.OpenCellAsync(Cell);
		});
	}
}
