/*
 * Shows a MaxDiff action: settings come from the action's first data entry, and each MaxDiff row
 * item becomes one entry view stacked in a vertical row layout.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core;
using CommunityToolkit.Mvvm.DependencyInjection;
using Obvetix.Native.Shared;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Actions.Fragments
{
    public partial class ActionMaxDiffFragment : BaseActionContentView
    {
        private readonly InputDataActionMaxDiff _inputData;

        public ActionMaxDiffFragment(Obvetix.Native.Data.Models.API.Action.Action action)
            : base(action)
        {
            // Only the first Action_data entry is read, and its multiple_select_columns setting is
            // shared by every row built below.
            _inputData = InputData.from(action.Action_data.First()).Data as InputDataActionMaxDiff;

            InitializeComponent();
            ShowHowToEnter = false;
            RowLayout.Orientation = StackOrientation.Vertical;
            InputType = ActionInputTypesResponse.MaxDiff;

            for (int i = 0; i < action.MaxDiffRowItems.Count; i++)
            {
                // Each holder gets the whole item list along with its own index i.
                var viewHolder = new RowViewHolder(action.MaxDiffRowItems, i, _inputData.multiple_select_columns);
                RowLayout.Add(viewHolder.GetEnterPoints());
            }
        }
    }
}
