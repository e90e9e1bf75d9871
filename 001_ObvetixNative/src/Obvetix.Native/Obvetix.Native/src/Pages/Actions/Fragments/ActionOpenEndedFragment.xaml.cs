/*
 * Code-behind for a XAML view built on BaseActionContentView.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions.Fragments;

public partial class ActionOpenEndedFragment : BaseActionContentView
{
    public ActionOpenEndedFragment() : base(nameof(ActionOpenEndedFragment))
    {
        // Loads the paired XAML markup, after the base constructor has received this class's name.
        InitializeComponent();
    }
}
