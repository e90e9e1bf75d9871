/*
 * A profile fragment that gathers its non-null Data into a parent-child list and hands that list
 * back, wrapped in an array, when asked to validate.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Resources.Strings;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class ParentFragment : BaseContentView, IProfileFragment
{
    private List<ParentChildItem> _parentChildren = new();

    public ParentFragment()
    {
        InitializeComponent();
    }

    public void LoadViews()
    {
    }

    public void LoadViewListeners()
    {
        // Null Data is skipped, and each call with a value appends it again.
        if (Data is { } item)
        {
            _parentChildren.Add(item);
        }
    }

    public bool IsFragmentValid(out object[] parentValues)
    {
        // The out array is filled before validation runs, so callers get the list whatever the
        // result.
        parentValues = new object[]
        {
            _parentChildren,
        };

        return FragmentValidationUtils.IsFragmentValid(this, nameof(StringResources.AccountProfileParent));
    }
}
