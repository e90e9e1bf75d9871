/*
 * Drives the parenting step of a profile form: the user picks a parenting status and, when the
 * status has priority 3, a child count and each child's gender and birth year. InitializeAsync
 * loads the parenting options sorted by priority, builds the gender and child-count choices, then
 * restores earlier answers from NewUserProfile. After that, OnPropertyChanged reacts to a new
 * parenting or child-count selection by updating the status or rebuilding the rows, then writing
 * the answers back to NewUserProfile through SaveParentAndChildrenProfileData. ChildrenList holds
 * ParentChildItem rows and can end with a ParentAddNewChildItem placeholder. ValidateForm saves
 * the answers and checks that a parenting status was chosen.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Suzy.SDK.Models;
using Parenting = Obvetix.Native.Data.Models.UI.Parenting;

namespace Obvetix.Native.ViewModels.Profile;

public class ProfileParentViewModel : BaseProfileViewModel, IProfileContentViewModel
{
    public ProfileParentViewModel(ProfileFormShellViewModel shellViewModel) : base(shellViewModel,
        nameof(ProfileParentViewModel))
    {
        // The earliest accepted birth year is the current year minus USER_AGE_MAXIMUM; with a
        // maximum of 100, it is the year 100 years before the current one.
        var startYear = DateTime.Now;
        startYear = startYear.AddYears(-AppAssumptions.USER_AGE_MAXIMUM);

        // ValidateBirthYear uses this as an inclusive lower bound.
        _birthYearMin = startYear.Year;
        _childrenList = new ObservableCollection<ChildItemBase>();
    }

    #region Texts

    /// <summary>
    /// Each text is localized again on every read, passing its token and an English default with
    /// {0} placeholders where needed.
    /// </summary>
    public string Text_Title => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Title, "Are you a parent?");

    public string Text_Subtitle => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Subtitle, "This information is only used to match your details with parent-specific questions.");

    public string Text_Directions => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Directions, "Pick one:");

    public string Text_Children_Directions => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Children_Directions, "How many children do you have at home?*");

    public string Text_Children_Gender => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Gender, "Gender");

    public string Text_Children_Birth_Year => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Birth_Year, "Birth Year");

    /// <summary>
    /// The {0} is filled with the child's number by string.Format when a row is built.
    /// </summary>
    public string Text_Children_Child => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Child, "Child {0}");
    
    public string Text_BirthYear_Error => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_BirthYear_Error, "Please enter a valid year");

    public string Text_Add_Child => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.Profile_Parenting_Add_Child, "Add Child");

    public string Text_Male => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.App_Male, "Male");

    public string Text_Female => API.Language.Localize(I18NTokenSection.profile,
        I18NToken.App_Female, "Female");

    #endregion Texts
    

    #region Public Properties
    
    /// <summary>
    /// Set only as the last step of InitializeAsync; it stops a second initialization and keeps
    /// restore-time selections from triggering the save handlers in OnPropertyChanged.
    /// </summary>
    public bool HasInitialized { get; private set; }

    /// <summary>
    /// Filled by InitializeGenderOptions with the female text then the male text, and passed to
    /// every child row built afterwards.
    /// </summary>
    public List<string> GenderOptionsList { get; set; }

    #endregion Public Properties

    #region Methods

    protected override string AnalyticsPageName => "Profile: Parenting";

    private int _birthYearMin;
    private bool _hasParentError;
    private bool _hasChildrenError;
    private ObservableCollection<ChildItemBase> _childrenList;
    private bool _hasChildrenAtHome;
    private List<string> _childrenCountItemsSource;
    private string _selectedChildCount;
    private List<Parenting> _parentingItemsSource;
    private Parenting _selectedParenting;
    /// <summary>
    /// Both commands are created on first access and reused after that.
    /// </summary>
    private Microsoft.Maui.Controls.Command<ParentChildItem>? _removeChildCommand;
    private Microsoft.Maui.Controls.Command? _addNewChildCommand;

    /// <summary>
    /// Set by ValidateForm when no parenting status is chosen, and cleared when a status is picked
    /// after initialization.
    /// </summary>
    public bool HasParentError
    {
        get => _hasParentError;
        set { SetProperty(ref _hasParentError, value, nameof(HasParentError)); }
    }
    
    public bool HasChildrenError
    {
        get => _hasChildrenError;
        set { SetProperty(ref _hasChildrenError, value, nameof(HasChildrenError)); }
    }
    
    /// <summary>
    /// Replaced whole by ApplyIncomingChildrenDetails and OnChildrenCountSelected, but changed in
    /// place by AddNewChild and RemoveChild.
    /// </summary>
    public ObservableCollection<ChildItemBase> ChildrenList
    {
        get => _childrenList;
        set { SetProperty(ref _childrenList, value, nameof(ChildrenList)); }
    }

    /// <summary>
    /// True when the chosen parenting item has priority 3; when false,
    /// SaveParentAndChildrenProfileData clears all children data on the profile.
    /// </summary>
    public bool HasChildrenAtHome
    {
        get => _hasChildrenAtHome;
        set { SetProperty(ref _hasChildrenAtHome, value, nameof(HasChildrenAtHome)); }
    }
    
    public List<string> ChildrenCountItemsSource
    {
        get => _childrenCountItemsSource;
        set => SetProperty(ref _childrenCountItemsSource, value, nameof(ChildrenCountItemsSource));
    }
    
    /// <summary>
    /// Holds one of PROFILE_CHILD_SEGMENT_VALUES; a trailing "+" is stripped before the value is
    /// parsed as a count.
    /// </summary>
    public string SelectedChildCount
    {
        get => _selectedChildCount;
        set => SetProperty(ref _selectedChildCount, value, nameof(SelectedChildCount));
    }

    public List<Parenting> ParentingItemsSource
    {
        get => _parentingItemsSource;
        set => SetProperty(ref _parentingItemsSource, value, nameof(ParentingItemsSource));
    }
    
    public Parenting SelectedParenting
    {
        get => _selectedParenting;
        set => SetProperty(ref _selectedParenting, value, nameof(SelectedParenting));
    }
    
    public Microsoft.Maui.Controls.Command<ParentChildItem> RemoveChildCommand
    {
        get
        {
            return _removeChildCommand ?? (_removeChildCommand = new Microsoft.Maui.Controls.Command<ParentChildItem>(RemoveChild));
        }
    }
    
    private void RemoveChild(ParentChildItem childItem)
    {
        // Only the row is removed; the remaining rows keep their ChildNumber and title, and
        // NewUserProfile is updated only on the next save.
        ExecuteMethod(nameof(RemoveChild), () => { ChildrenList.Remove(childItem); });
    }
    
    public Microsoft.Maui.Controls.Command AddNewChildCommand
    {
        get
        {
            return _addNewChildCommand ?? (_addNewChildCommand = new Microsoft.Maui.Controls.Command(AddNewChild));
        }
    }
    
    private void AddNewChild()
    {
        ExecuteMethod(nameof(AddNewChild), () =>
        {
            // The placeholder is taken out first, so the count below covers only child rows; for
            // example, five rows plus a placeholder give child number 6.
            var addNewChildItem = ChildrenList.FirstOrDefault(ci => ci is ParentAddNewChildItem);
            if (addNewChildItem != null)
            {
                ChildrenList.Remove(addNewChildItem);
            }
            
            var childNumber = ChildrenList.Count + 1;
            var newChild = new ParentChildItem
            {
                BirthYearText = Text_Children_Birth_Year,
                GenderItemsSource = GenderOptionsList,
                TitleText = string.Format(Text_Children_Child, childNumber),
                GenderText = Text_Children_Gender,
                ChildNumber = childNumber,
                CanDelete = childNumber > AppAssumptions.MAX_CHILDREN_BEFORE_ALLOWING_DELETE,
            };
            
            ChildrenList.Add(newChild);
            // The placeholder is appended again after the new row, so the add button stays last.
            ChildrenList.Add(new ParentAddNewChildItem());
        });
    }

    public async Task InitializeAsync()
    {
        await ExecuteMethodAsync(nameof(InitializeAsync), async () =>
        {
            if (HasInitialized)
                return;

            // The order matters: parenting items must exist before the incoming selection is
            // matched, and the gender list must exist before child rows are built. HasInitialized
            // is set last, so setting SelectedParenting and SelectedChildCount here does not
            // rebuild rows or save.
            await InitializeParentingItemSourceAsync();
            InitializeGenderOptions();
            InitializeChildCountItems();
            
            ApplyIncomingParentSelection();
            ApplyIncomingChildrenSelectionCount();
            ApplyIncomingChildrenDetails();

            HasInitialized = true;
        });
    }

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            // The base notification is raised first; the handlers below then run only for real
            // selections made after initialization.
            base.OnPropertyChanged(propertyName);
            
            if (propertyName == nameof(SelectedChildCount) && SelectedChildCount != null && HasInitialized)
            {
                // The rows are rebuilt for the new count before saving, so the save reads the
                // updated list.
                OnChildrenCountSelected();
                
                HasChildrenError = false;
                SaveParentAndChildrenProfileData();
            }
            
            if (propertyName == nameof(SelectedParenting) && SelectedParenting != null && HasInitialized)
            {
                // OnParentingSelected updates HasChildrenAtHome before the save, which decides
                // whether children data is kept or cleared.
                OnParentingSelected();
                
                HasParentError = false;
                SaveParentAndChildrenProfileData();
            }
        });
    }

    private Task InitializeParentingItemSourceAsync() =>
        ExecuteMethodAsync(nameof(InitializeParentingItemSourceAsync), async () =>
        {
            // The options are sorted by ascending priority for display.
            var availableParenting = await ProfileProtocol.FetchParentingAsync(true);

            var orderedParenting = availableParenting
                .OrderBy(t => t.priority)
                .ToList();

            ParentingItemsSource = orderedParenting;
        });

    private void InitializeGenderOptions()
    {
        ExecuteMethod(nameof(InitializeGenderOptions), () =>
        {
            var genderList = new List<string>
            {
                Text_Female, Text_Male
            };

            GenderOptionsList = genderList;
        });
    }

    private void InitializeChildCountItems()
    {
        ExecuteMethod(nameof(InitializeChildCountItems), () =>
        {
            ChildrenCountItemsSource = AppAssumptions.PROFILE_CHILD_SEGMENT_VALUES;
        });
    }
    
    private void ApplyIncomingParentSelection()
    {
        ExecuteMethod(nameof(ApplyIncomingParentSelection), () =>
        {
            // The pattern checks both the profile type and a non-null parenting_id. Guid.ToString
            // gives the lowercase hyphenated form, so an item matches only if its string id uses
            // that form; with no match the selection becomes null.
            if (NewUserProfile is UserProfileInfo { parenting_id: not null })
            {
                SelectedParenting = ParentingItemsSource?.FirstOrDefault(t =>
                    t.parenting_id == ((UserProfileInfo)NewUserProfile).parenting_id.ToString());
            }
        });
    }

    private void ApplyIncomingChildrenSelectionCount()
    {
        ExecuteMethod(nameof(ApplyIncomingChildrenSelectionCount), () =>
        {
            if (NewUserProfile is UserProfileInfo { parenting_id: not null })
            {
                var parenting = ParentingItemsSource?.FirstOrDefault(t =>
                    t.parenting_id == ((UserProfileInfo)NewUserProfile).parenting_id.ToString());
                
                if (parenting is null)
                    return;

                // The same priority-3 rule as OnParentingSelected, applied to the restored status.
                HasChildrenAtHome = parenting.priority == 3;
                
                if (NewUserProfile.children_details != null)
                {
                    var childrenCount = NewUserProfile.children_details.Length;
                            
                    var numberOfChildrenText = NewUserProfile.children_details.Length.ToString();
                    // The cap comes from the last segment value with its "+" removed. If that
                    // value were "5+", seven children would show "5+" and three would show "3".
                    var maxChildrenNumber = int.Parse(AppAssumptions.PROFILE_CHILD_SEGMENT_VALUES.Last().Replace("+", ""));

                    if (childrenCount >= maxChildrenNumber)
                    {
                        numberOfChildrenText = AppAssumptions.PROFILE_CHILD_SEGMENT_VALUES.Last();
                    }

                    // If user has more children than we can see in the UI, display the max number of children.
                    SelectedChildCount = numberOfChildrenText;
                }
            }
        });
    }
    
    /// <summary>
    /// Rebuilds the rows from the stored children whether or not a parenting status was restored.
    /// Gender falls back to the male text unless the stored gender is FEMALE, and only the year of
    /// birth_year_utc is used.
    /// </summary>
    private void ApplyIncomingChildrenDetails()
    {
        ExecuteMethod(nameof(ApplyIncomingChildrenDetails), () =>
        {
            if (NewUserProfile?.children_details != null)
            {
                var genericChildren = new List<ChildItemBase>();

                var childrenCount = NewUserProfile.children_details.Length;
                
                for (var i = 0; i < childrenCount; i++)
                {
                    var childNumber = i + 1;
                    
                    var child = new ParentChildItem
                    {
                        BirthYearText = Text_Children_Birth_Year,
                        GenderItemsSource = GenderOptionsList,
                        TitleText = string.Format(Text_Children_Child, childNumber),
                        GenderText = Text_Children_Gender,
                        ChildNumber = childNumber,
                        CanDelete = childNumber > AppAssumptions.MAX_CHILDREN_BEFORE_ALLOWING_DELETE,
                        BirthYearError = Text_BirthYear_Error
                    };

                    var childDetails = NewUserProfile.children_details[i];
                    var gender = Text_Male;
                    if (childDetails.gender == Gender.FEMALE)
                        gender = Text_Female;
                    child.SelectedGender = gender;

                    if (childDetails.birth_year_utc.HasValue)
                        child.BirthYear = childDetails.birth_year_utc.Value.Year;
                    
                    genericChildren.Add(child);
                }

                // With five or more children, a placeholder is added so further children can be
                // added beyond the picker's range.
                if (childrenCount >= 5)
                {
                    genericChildren.Add(new ParentAddNewChildItem());
                }

                ChildrenList = new ObservableCollection<ChildItemBase>(genericChildren);
            }
        });
    }

    /// <summary>
    /// Stores the chosen item's id and name on the profile; Guid.Parse throws if parenting_id is
    /// not a GUID string.
    /// </summary>
    private void OnParentingSelected()
    {
        ExecuteMethod(nameof(OnParentingSelected), () =>
        {
            if (NewUserProfile != null)
            {
                if (SelectedParenting is not null)
                {
                    ((UserProfileInfo)NewUserProfile).parenting_id = Guid.Parse(SelectedParenting.parenting_id);
                    ((UserProfileInfo)NewUserProfile).parenting_name = SelectedParenting.parenting_name;
                    
                    if (SelectedParenting.priority == 3)
                    {
                        HasChildrenAtHome = true;
                    }
                    else
                    {
                        HasChildrenAtHome = false;
                    }
                }
                else
                {
                    ((UserProfileInfo)NewUserProfile).parenting_id = null;
                    ((UserProfileInfo)NewUserProfile).parenting_name = null;
                }
            }
        });
    }
    
    /// <summary>
    /// Keeps existing entries by position up to the new count and creates rows only for the missing
    /// positions. For example, with three rows, choosing "5" keeps rows 1 to 3, adds rows 4 and 5,
    /// then appends the placeholder; choosing "2" drops everything after row 2.
    /// </summary>
    private void OnChildrenCountSelected()
    {
        ExecuteMethod(nameof(OnChildrenCountSelected), () =>
        {
            var existingChildren = ChildrenList.ToList();
            var updatedChildren = new List<ChildItemBase>();
            
            // "5+" parses as 5.
            var numberOfItems = int.Parse(SelectedChildCount.Replace("+", ""));

            for (var i = 0; i < numberOfItems; i++)
            {
                if (existingChildren.Count > i)
                {
                    updatedChildren.Add(existingChildren[i]);
                    continue;
                }
                
                var childNumber = i + 1;
            
                var child = new ParentChildItem
                {
                    BirthYearText = Text_Children_Birth_Year,
                    GenderItemsSource = GenderOptionsList,
                    TitleText = string.Format(Text_Children_Child ?? "", childNumber),
                    GenderText = Text_Children_Gender,
                    ChildNumber = childNumber,
                    CanDelete = childNumber > AppAssumptions.MAX_CHILDREN_BEFORE_ALLOWING_DELETE,
                    BirthYearError = Text_BirthYear_Error
                };
            
                updatedChildren.Add(child);
            }
            
            if (numberOfItems >= 5)
            {
                updatedChildren.Add(new ParentAddNewChildItem());
            }

            ChildrenList = new ObservableCollection<ChildItemBase>(updatedChildren);
        });
    }

    /// <summary>
    /// Writes the valid rows as UserChild records only when the status has priority 3; otherwise
    /// the count, has_children and details are cleared.
    /// </summary>
    private void SaveParentAndChildrenProfileData()
    {
        ExecuteMethod(nameof(SaveParentAndChildrenProfileData), () =>
        {
            if (NewUserProfile != null)
            {
                // Get valid children items
                var validChildrenItems = GetValidChildrenItems();
                if (validChildrenItems != null && HasChildrenAtHome)
                {
                    var userChildren = new List<UserChild>();
                    
                    foreach (var child in validChildrenItems)
                    {
                        userChildren.Add(new UserChild
                        {
                            birth_year_utc = new DateTime(child.BirthYear!.Value,1,1,0,0,0,DateTimeKind.Utc),
                            gender = child.SelectedGender == Text_Female
                                ? Gender.FEMALE
                                : (Gender)Enum.Parse(typeof(Gender), child.SelectedGender == Text_Male ? "Male" : child.SelectedGender, true)
                        });
                    }
                    
                    ((UserProfileInfo)NewUserProfile).children_count = validChildrenItems.Count;
                    ((UserProfileInfo)NewUserProfile).has_children = validChildrenItems.Count > 0;
                    NewUserProfile.children_details = userChildren.ToArray();
                }
                else
                {
                    ((UserProfileInfo)NewUserProfile).children_count = null;
                    ((UserProfileInfo)NewUserProfile).has_children = false;
                    NewUserProfile.children_details = null;
                }
            }
        });
    }
    
    private List<ParentChildItem> GetValidChildrenItems() => ExecuteFunction(nameof(GetValidChildrenItems), () =>
    {
        // Relies on the IsBirthYearValid flag already set on each row, not on a fresh check. The
        // loop runs backwards so removing an item does not skip the one after it.
        var validChildrenItems = ChildrenList.OfType<ParentChildItem>().ToList();

        for (var i = validChildrenItems.Count - 1; i >= 0; i--)
        {
            var item = validChildrenItems[i];
            if (!item.IsBirthYearValid || string.IsNullOrWhiteSpace(item.SelectedGender))
            {
                validChildrenItems.Remove(item);
            }
        }

        return validChildrenItems;
    });
    
    /// <summary>
    /// Accepts years from _birthYearMin to the current year, both inclusive, and treats a missing
    /// year as valid. As a side effect it sets both flags on the row, which drive its error display
    /// and GetValidChildrenItems.
    /// </summary>
    protected bool ValidateBirthYear(ParentChildItem childItem) => ExecuteFunction(nameof(ValidateBirthYear), () =>
    {
        if (childItem.BirthYear.HasValue)
        {
            if (childItem.BirthYear <= DateTime.Now.Year
                && childItem.BirthYear >= _birthYearMin)
            {
                childItem.IsBirthYearValid = true;
                childItem.HasBirthYearError = false;
                return true;
            }
            else
            {
                childItem.IsBirthYearValid = false;
                childItem.HasBirthYearError = true;
                return false;
            }
        }
        else
        {
            childItem.IsBirthYearValid = true;
            childItem.HasBirthYearError = false;
            return true;
        }
    });

    private List<ParentChildItem> GetInvalidChildrenItems() => ExecuteFunction(nameof(GetInvalidChildrenItems),
        () => ChildrenList.OfType<ParentChildItem>().Where(item => !ValidateBirthYear(item) || string.IsNullOrEmpty(item.SelectedGender)).ToList());

    private bool AreAllChildrenItemsValid() => ExecuteFunction(nameof(AreAllChildrenItemsValid), () =>
    {
        var invalidItems = GetInvalidChildrenItems();
        // An empty list of children counts as valid.
        return invalidItems == null || invalidItems.Count == 0;
    });
    
    public bool ValidateForm() => ExecuteFunction(nameof(ValidateForm), () =>
    {
        var allFormElementsValid = true;

        // Saving first writes the current answers to the profile even when the checks below fail.
        SaveParentAndChildrenProfileData();
        
        if (SelectedParenting != null)
        {
            HasParentError = false;
        }
        else
        {
            HasParentError = true;
            allFormElementsValid = false;
        }
        
        // The && skips the priority read when no status is selected, so SelectedParenting is never
        // null at that point.
        if (allFormElementsValid && SelectedParenting.priority == 3)
        {
            HasChildrenError = false;
        }
        
        if (!allFormElementsValid)
        {
            // One alert reports the failure; the field flags above mark which part is missing.
            API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
        }

        return allFormElementsValid;
    });

    /// <summary>
    /// Forwards to the base OnAppearing inside ExecuteMethod.
    /// </summary>
    public void OnFragmentAppear() => ExecuteMethod(nameof(OnFragmentAppear), base.OnAppearing);
    
    /// <summary>
    /// Only the profile section is needed for this step's texts.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
        [
            I18NTokenSection.profile
        ]
    );

    #endregion Methods
}
