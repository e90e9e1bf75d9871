/*
 * Code-behind for a content view whose layout comes from its paired XAML markup, built when
 * constructed.
 */
using Obvetix.Native.Behaviors;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.UITests.Data;
using Obvetix.Native.ViewModels.Fragments;

namespace Obvetix.Native.Pages.Fragments.Registration;

public partial class RegistrationFragmentOne : BaseContentView
{
    /// <summary>
    /// nameof passes the class's own name to the base constructor, so renaming the class changes
    /// that value too.
    /// </summary>
    public RegistrationFragmentOne() : base(nameof(RegistrationFragmentOne))
    {
        InitializeComponent();
    }
}
