/*
 * Multiple-choice option wrapping an ActionStructureTurfOption. The constructor applies the
 * default accent colour, and every OnSelected call is passed on to a callback that the owner
 * assigns.
 */
using Suzy.SDK.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core;
using Microsoft.Maui.Graphics.Text;
using Suzy.SDK;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Data.Models.UI;

public class ActionTurfOptionItem : ActionMultipleChoiceOptionItemBase<ActionStructureTurfOption>
{
    public ActionTurfOptionItem()
    {
        Initialize();
    }

    /// <summary>
    /// Assigned by the owner and given this item. It runs on each Selected change, on each Value
    /// change and on a re-tap of a selected single-select option. When it is null, nothing happens.
    /// </summary>
    public Action<ActionTurfOptionItem> OnSelectedChanged { get; set; }

    protected override void OnSelected()
    {
        CoreUtility.ExecuteMethod(nameof(ActionTurfOptionItem) + "." + nameof(OnSelected), () =>
        {
            OnSelectedChanged?.Invoke(this);
        });
    }
}
