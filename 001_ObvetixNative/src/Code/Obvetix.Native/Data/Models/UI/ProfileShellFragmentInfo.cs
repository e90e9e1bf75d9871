/*
 * Carries a profile page kind plus one slot for each profile section's view model. Nothing here
 * ties FragmentKind to the slot that must be filled, so consumers pick the slot that matches the
 * kind.
 */
using Obvetix.Native.ViewModels.Profile;

namespace Obvetix.Native.Data.Models.UI
{
    public class ProfileShellFragmentInfo
    {
        public ProfilePageKind FragmentKind { get; set; }

        public ProfileBasicInformationViewModel BasicInfoViewModel { get; set; }
        public ProfileAddressViewModel AddressViewModel { get; set; }
        public ProfileEthnicityViewModel EthnicityViewModel { get; set; }
        public ProfileEducationViewModel EducationViewModel { get; set; }
        public ProfileEmploymentViewModel EmploymentViewModel { get; set; }
        public ProfileIncomeHouseholdViewModel IncomeHouseholdViewModel { get; set; }
        public ProfileParentViewModel ParentViewModel { get; set; }
        public ProfileSaveViewModel SaveViewModel { get; set; }
    }
}
