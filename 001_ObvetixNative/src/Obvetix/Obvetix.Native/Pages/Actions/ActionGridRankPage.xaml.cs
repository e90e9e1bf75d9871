/*
 * Builds the page from its markup, then sends item-count changes from the bound context to
 * OnItemsCountChanged.
 */
using System;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Pages.Actions;

public partial class ActionGridRankPage : BaseContentPage<ActionGridRankViewModel>
{
	public ActionGridRankPage()
	{
		InitializeComponent();
		// Runs after InitializeComponent, so the markup exists before any count notification
		// reaches the handler.
		_itemsCountChangedFutureObserver = BindingContext.ItemsCountChangedFuture
			.Subscribe(OnItemsCountChanged);
	}
}
