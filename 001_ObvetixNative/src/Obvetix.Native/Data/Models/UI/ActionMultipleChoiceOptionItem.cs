using Obvetix.Native.Core;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Controls;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI;

public class ActionMultipleChoiceOptionItem : ActionMultipleChoiceOptionItemBase<ActionStructureMultipleChoiceOption>
{
    private Command _enlargeCommand;

    public ActionMultipleChoiceOptionItem()
    {
        Initialize();
    }

    public Action<ActionMultipleChoiceOptionItem> OnSelectedChanged { get; set; }

    public Func<ActionMultipleChoiceOptionItem, Task> OnEnlargeImage { get; set; }

    public Command EnlargeCommand
    {
        get
        {
            return _enlargeCommand ??= new Command(async () => await (OnEnlargeImage?.Invoke(this) ?? Task.CompletedTask));
        }
    }

    protected override void OnSelected()
    {
        CoreUtility.ExecuteMethod(nameof(ActionMultipleChoiceOptionItem) + "." + nameof(OnSelected), () =>
        {
            OnSelectedChanged?.Invoke(this);
        });
    }
}
