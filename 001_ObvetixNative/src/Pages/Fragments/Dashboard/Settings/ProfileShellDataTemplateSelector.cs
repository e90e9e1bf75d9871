/*
 * Chooses which DataTemplate renders each item of a profile list by matching the item's fragment
 * kind to one of the template properties, with SaveItemTemplate as the fallback. The selection
 * runs inside the base class's ExecuteFunction, called with this method's name.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Dashboard.Settings;

public class ProfileShellDataTemplateSelector : BaseDataTemplateSelector
{
    /// <summary>
    /// These templates are assigned from outside the class, and any one left unassigned is returned
    /// as null for its kind.
    /// </summary>
    public DataTemplate BasicInfoItemTemplate { get; set; }
    public DataTemplate AddressItemTemplate { get; set; }
    public DataTemplate EthnicityItemTemplate { get; set; }
    public DataTemplate EducationItemTemplate { get; set; }
    public DataTemplate EmploymentItemTemplate { get; set; }
    public DataTemplate IncomeHouseholdItemTemplate { get; set; }
    public DataTemplate ParentItemTemplate { get; set; }
    public DataTemplate SaveItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
        ExecuteFunction<DataTemplate>(nameof(OnSelectTemplate), () =>
        {
            // Items of any other type, including null, skip the switch and get SaveItemTemplate.
            if (item is ProfileShellFragmentInfo profileShellFragmentInfo)
            {
                switch (profileShellFragmentInfo.FragmentKind)
                {
                    case ProfilePageKind.basic_info:
                        return BasicInfoItemTemplate;
                    case ProfilePageKind.address:
                        return AddressItemTemplate;
                    case ProfilePageKind.ethnicity:
                        return EthnicityItemTemplate;
                    case ProfilePageKind.education:
                        return EducationItemTemplate;
                    case ProfilePageKind.employment:
                        return EmploymentItemTemplate;
                    case ProfilePageKind.income_household:
                        return IncomeHouseholdItemTemplate;
                    case ProfilePageKind.parenting:
                        return ParentItemTemplate;
                    // Any ProfilePageKind value not listed above also maps to SaveItemTemplate
                    // rather than failing.
                    default:
                        return SaveItemTemplate;
                }
            }

            return SaveItemTemplate;
        });
}
