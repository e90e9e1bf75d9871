/*
 * Handles taps on grid scale cells: the tapped Grid's binding context gives the column, its parent
 * StackLayout's gives the row, and that row selects the column using the popover label.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions.Fragments;

public partial class GridScaleFragment : BaseContentView
{
    public GridScaleFragment() : base(nameof(GridScaleFragment))
    {
        InitializeComponent();
    }

    void Column_Tapped(object sender, EventArgs e)
    {
        ExecuteMethod(nameof(Column_Tapped), () =>
        {
            var grid = sender as Grid;
            var column = grid?.BindingContext as ActionGridScaleColumn;
            // Taps on a sender that is not a Grid bound to a column are ignored.
            if (column == null)
                return;
            // Expects each column Grid to sit directly in a StackLayout bound to its row;
            // otherwise row is null and the tap does nothing.
            var stackItem = grid?.Parent as StackLayout;
            var row = stackItem?.BindingContext as ActionGridScaleRow;

            row?.SelectColumn(column, lblPopover);
        });
    }
}
