/*
 * Profile fragment view that exposes its binding context, expected to be a
 * ProfileIncomeHouseholdViewModel, as the fragment's profile content view model.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Pages.Profile.Fragments;

public partial class IncomeHouseholdFragment : BaseContentView, IProfileFragment
{
    public IncomeHouseholdFragment() : base(nameof(IncomeHouseholdFragment))
    {
        InitializeComponent();
    }

    public IProfileContentViewModel ViewModel
    {
        get
        {
            // The direct cast returns null for a null binding context and throws
            // InvalidCastException for any other type.
            return (ProfileIncomeHouseholdViewModel)BindingContext;
        }
    }
}
