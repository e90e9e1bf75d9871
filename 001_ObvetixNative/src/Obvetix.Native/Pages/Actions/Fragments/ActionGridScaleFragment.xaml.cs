/*
 * Passes its own type name to the base content view, then builds the layout declared in XAML.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions.Fragments;

public partial class ActionGridScaleFragment : BaseActionContentView
{
    public ActionGridScaleFragment() : base(nameof(ActionGridScaleFragment))
    {
        InitializeComponent();
    }
}
