using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.ViewModels.Fragments;

/// <summary>
/// Manages the view model for third registration view, handling user input for employment, relationship, household and parenting info
/// </summary>
public class RegistrationFragmentThreeViewModel : BaseViewModel, IRegistrationValidationViewModel
{
    #region Members
    private List<Employment> _employmentItemsSource;
    private Employment _employment;
    private BindingBase _employmentDisplayItem;
    private bool _hasEmploymentError;
    private bool _isEmploymentSelected;
    private List<Relationship> _relationshipItemsSource;
    private Relationship _relationship;
    private BindingBase _relationshipDisplayItem;
    private bool _isRelationshipSelected;
    private bool _hasRelationshipError;
    private List<Household> _householdItemsSource;
    private Household _household;
    private BindingBase _householdDisplayItem;
    private bool _isHouseholdSelected;
    private bool _hasHouseholdError;
    private List<Parenting> _parentingItemsSource;
    private Parenting _parenting;
    private BindingBase _parentingDisplayItem;
    private bool _isParentingSelected;
    private bool _hasParentingError;
    #endregion
    #region Texts
    /// <summary>
    /// Texts that will be displayed on the view
    /// </summary>
    public string Text_Title_Fragment_Three => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Fragment_Three_Title,
        "Tell us about yourself");
    public string Text_Body_Fragment_Three => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Fragment_Three_Body,
        "This information will help us personalize questions for you.");
    public string Text_Employment_Title => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Employment_Title,
        "Employment status");
    public string Text_Relationship_Title => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Relationship_Title,
        "Relationship status");
    public string Text_Household_Title => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Household_Title,
        "Size of household");
    public string Text_Parenting_Title => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Parenting_Title,
        "Parenting status");
    public string Text_Dropdown_Error => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Dropdown_Error_Text,
        "Please make a selection");
    public string Text_Dropdown_Placeholder => Language.Localize(I18NTokenSection.register, I18NToken.Registration_Dropdown_Placeholder,
        "Select one");
    #endregion

    #region Properties
    /// <inheritdoc/>
    public bool IsFinalValidation => false;
    /// <summary>
    /// Items source of the employment
    /// </summary>
    public List<Employment> EmploymentItemsSource
    {
        get => _employmentItemsSource;
        set => SetProperty(ref _employmentItemsSource, value, nameof(EmploymentItemsSource));
    }

    /// <summary>
    /// Employment of the user
    /// </summary>
    public Employment Employment
    {
        get => _employment;
        set => SetProperty(ref _employment, value, nameof(Employment));
    }

    /// <summary>
    /// Binding for the display of the employment picker
    /// </summary>
    public BindingBase EmploymentDisplayItem
    {
        get => _employmentDisplayItem;
        set => SetProperty(ref _employmentDisplayItem, value, nameof(EmploymentDisplayItem));
    }

    /// <summary>
    /// Boolean value to check if employment data has error
    /// <para>Determines whether to show error text field.</para>
    /// </summary>
    public bool HasEmploymentError
    {
        get => _hasEmploymentError;
        set => SetProperty(ref _hasEmploymentError, value, nameof(HasEmploymentError));
    }

    /// <summary>
    /// Boolean value to check if employment selected
    /// </summary>
    public bool IsEmploymentSelected
    {
        get => _isEmploymentSelected;
        set => SetProperty(ref _isEmploymentSelected, value, nameof(IsEmploymentSelected));
    }

    /// <summary>
    /// Items source of the relationship
    /// </summary>
    public List<Relationship> RelationshipItemsSource
    {
        get => _relationshipItemsSource;
        set => SetProperty(ref _relationshipItemsSource, value, nameof(RelationshipItemsSource));
    }

    /// <summary>
    /// Relationship of the user
    /// </summary>
    public Relationship Relationship
    {
        get => _relationship;
        set => SetProperty(ref _relationship, value, nameof(Relationship));
    }

    /// <summary>
    /// Binding for the display of the relationship picker
    /// </summary>
    public BindingBase RelationshipDisplayItem
    {
        get => _relationshipDisplayItem;
        set => SetProperty(ref _relationshipDisplayItem, value, nameof(RelationshipDisplayItem));
    }

    /// <summary>
    /// Boolean value to check if relationship selected
    /// </summary>
    public bool IsRelationshipSelected
    {
        get => _isRelationshipSelected;
        set => SetProperty(ref _isRelationshipSelected, value, nameof(IsRelationshipSelected));
    }

    /// <summary>
    /// Boolean value to check if relationship data has error
    /// <para>Determines whether to show error text field.</para>
    /// </summary>
    public bool HasRelationshipError
    {
        get => _hasRelationshipError;
        set => SetProperty(ref _hasRelationshipError, value, nameof(HasRelationshipError));
    }

    /// <summary>
    /// Items source of the household
    /// </summary>
    public List<Household> HouseholdItemsSource
    {
        get => _householdItemsSource;
        set => SetProperty(ref _householdItemsSource, value, nameof(HouseholdItemsSource));
    }

    /// <summary>
    /// Household of the user
    /// </summary>
    public Household Household
    {
        get => _household;
        set => SetProperty(ref _household, value, nameof(Household));
    }

    /// <summary>
    /// Binding for the display of the household picker
    /// </summary>
    public BindingBase HouseholdDisplayItem
    {
        get => _householdDisplayItem;
        set => SetProperty(ref _householdDisplayItem, value, nameof(HouseholdDisplayItem));
    }

    /// <summary>
    /// Boolean value to check if household selected
    /// </summary>
    public bool IsHouseholdSelected
    {
        get => _isHouseholdSelected;
        set => SetProperty(ref _isHouseholdSelected, value, nameof(IsHouseholdSelected));
    }

    /// <summary>
    /// Boolean value to check if household data has error
    /// <para>Determines whether to show error text field.</para>
    /// </summary>
    public bool HasHouseholdError
    {
        get => _hasHouseholdError;
        set => SetProperty(ref _hasHouseholdError, value, nameof(HasHouseholdError));
    }

    /// <summary>
    /// Items source of the parenting
    /// </summary>
    public List<Parenting> ParentingItemsSource
    {
        get => _parentingItemsSource;
        set => SetProperty(ref _parentingItemsSource, value, nameof(ParentingItemsSource));
    }

    /// <summary>
    /// Parenting of the user
    /// </summary>
    public Parenting Parenting
    {
        get => _parenting;
        set => SetProperty(ref _parenting, value, nameof(Parenting));
    }

    /// <summary>
    /// Binding for the display of the parenting picker
    /// </summary>
    public BindingBase ParentingDisplayItem
    {
        get => _parentingDisplayItem;
        set => SetProperty(ref _parentingDisplayItem, value, nameof(ParentingDisplayItem));
    }

    /// <summary>
    /// Boolean value to check if parenting selected
    /// </summary>
    public bool IsParentingSelected
    {
        get => _isParentingSelected;
        set => SetProperty(ref _isParentingSelected, value, nameof(IsParentingSelected));
    }

    /// <summary>
    /// Boolean value to check if parenting data has error
    /// <para>Determines whether to show error text field.</para>
    /// </summary>
    public bool HasParentingError
    {
        get => _hasParentingError;
        set => SetProperty(ref _hasParentingError, value, nameof(HasParentingError));
    }
    #endregion

    #region Methods
    /// <inheritdoc/>
    public Task InitializeDataAsync() => ExecuteMethodAsync(nameof(InitializeDataAsync), async () =>
    {
        // These binding paths name the member each picker displays on its item type. They must
        // match the member names on Employment, Relationship, Household and Parenting.
        EmploymentDisplayItem = new Binding("employment_name");
        RelationshipDisplayItem = new Binding("relationship_name");
        HouseholdDisplayItem = new Binding("household_name");
        ParentingDisplayItem = new Binding("parenting_name");

        // The four fetches start together and run concurrently. Each continuation assigns its
        // items source as soon as its own fetch finishes. If a fetch fails, reading task.Result
        // throws inside the continuation, and the WhenAll below then rethrows.
        var employmentTask = API.Application.Data.Cache.FetchEmploymentsAsync(false)
            .ContinueWith(task => EmploymentItemsSource = task.Result);

        var relationshipTask = API.Application.Data.Cache.FetchRelationshipsAsync(false)
           .ContinueWith(task => RelationshipItemsSource = task.Result);

        var householdTask = API.Application.Data.Cache.FetchHouseholdsAsync(false)
           .ContinueWith(task => HouseholdItemsSource = task.Result);

        var parentingTask = API.Application.Data.Cache.FetchParentingAsync(false)
            .ContinueWith(task => ParentingItemsSource = task.Result);

        // Initialization completes only after all four continuations have run, so every items
        // source has been assigned by then.
        await Task.WhenAll(employmentTask, relationshipTask, householdTask, parentingTask);
    });

    /// <inheritdoc/>
    public bool ValidateData() => ExecuteFunction(nameof(ValidateData), () =>
    {
        // All four validators run before any result is read, so every missing selection gets its
        // error flag in one pass.
        ValidateEmploymentData();
        ValidateHouseholdData();
        ValidateRelationshipData();
        ValidateParentingData();

        // The result is derived only from the four flags just set above. Any single error fails
        // the page.
        var result = !HasEmploymentError && !HasParentingError && !HasHouseholdError && !HasRelationshipError;

        // One alert is shown for the whole page, not one per field.
        if (!result)
        {
            Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
        }

        return result;
    });

    /// <summary>
    /// Validates the provided employment status and updates the "<see cref="HasEmploymentError"/>" 
    /// property to indicate whether an error message should be displayed in the label
    /// </summary>
    private void ValidateEmploymentData() => ExecuteMethod(nameof(ValidateEmploymentData), () =>
    {
        // Having no selection counts as an error, and so does a selection whose id is null, empty
        // or whitespace.
        HasEmploymentError = Employment == null || string.IsNullOrWhiteSpace(Employment.employment_id);
    });

    /// <summary>
    /// Validates the provided household size and updates the "<see cref="HasHouseholdError"/>" property
    /// to determine whether an error message should be displayed in the label
    /// </summary>
    private void ValidateHouseholdData() => ExecuteMethod(nameof(ValidateHouseholdData), () =>
    {
        // Having no selection counts as an error, and so does a selection whose id is null, empty
        // or whitespace.
        HasHouseholdError = Household == null || string.IsNullOrWhiteSpace(Household.household_id);
    });

    /// <summary>
    /// Validates the provided relationship status and updates the "<see cref="HasRelationshipError"/>" 
    /// property to indicate whether an error message should be displayed in the label
    /// </summary>
    private void ValidateRelationshipData() => ExecuteMethod(nameof(ValidateRelationshipData), () =>
    {
        // Having no selection counts as an error, and so does a selection whose id is null, empty
        // or whitespace.
        HasRelationshipError = Relationship == null || string.IsNullOrWhiteSpace(Relationship.relationship_id);
    });

    /// <summary>
    /// Validates the provided parenting status and updates the "<see cref="HasParentingError"/>" 
    /// property to indicate whether an error message should be displayed in the label
    /// </summary>
    private void ValidateParentingData() => ExecuteMethod(nameof(ValidateParentingData), () =>
    {
        // Parenting is judged by parenting_name, so a null, empty or whitespace name counts as no
        // selection.
        HasParentingError = Parenting == null || string.IsNullOrWhiteSpace(Parenting.parenting_name);
    });

    /// <inheritdoc/>
    protected override List<I18NTokenSection> GetLanguageSections() => ExecuteFunction(nameof(GetLanguageSections), () =>
    {
        return new() { I18NTokenSection.register };
    });

    /// <inheritdoc/>
    protected override void OnPropertyChanged(string propertyName = "") => ExecuteMethod(nameof(OnPropertyChanged), () =>
    {
        // The base notification is raised first, so bindings see the new value before its error
        // flag is recomputed. Setting an error flag raises this method again, but no branch
        // matches an error flag's name, so the calls do not recurse.
        base.OnPropertyChanged(propertyName);

        // Choosing a value re-runs only that field's check. This clears its error as soon as a
        // valid choice is made, while the other fields' flags are left as they were.
        if(propertyName == nameof(Employment))
        {
            ValidateEmploymentData();
        }

        if (propertyName == nameof(Parenting))
        {
            ValidateParentingData();
        }

        if (propertyName == nameof(Household))
        {
            ValidateHouseholdData();
        }

        if (propertyName == nameof(Relationship))
        {
            ValidateRelationshipData();
        }
    });
    #endregion
}
