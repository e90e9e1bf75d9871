/*
 * Trigger action that rotates the element it fires on to the absolute angle in DegreePostion,
 * running the animation through CoreUtility.ExecuteMethodAsync under a name built from the class
 * and method.
 */
using Microsoft.Maui.Controls;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Core.Triggers;

public class RotationAnimationTrigger : TriggerAction<VisualElement>
{
    public double DegreePostion { get; set; }

    protected override async void Invoke(VisualElement sender)
    {
        await CoreUtility.ExecuteMethodAsync($"{nameof(RotationAnimationTrigger)}.{nameof(Invoke)}",
         async () =>
         {
             await sender.RotateTo(DegreePostion);
         });
    }
}
