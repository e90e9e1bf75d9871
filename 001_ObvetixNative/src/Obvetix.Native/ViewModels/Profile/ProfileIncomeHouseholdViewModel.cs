/*
 * Drives the step of the profile form where the user picks a relationship status, a household
 * income band and a household size. InitializeAsync loads the three option lists once, orders them
 * by priority, and puts a placeholder with an empty id at the top of the relationship and income
 * lists. It then preselects whatever NewUserProfile already holds. Whenever a Selected property
 * changes, OnPropertyChanged validates that choice and copies its id and name into NewUserProfile,
 * clearing both for the placeholder or null. ValidateForm reruns all three checks before the step
 * can be left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Microsoft.Maui.Controls;
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.ViewModels.Profile;

/// <summary>
/// One step of the profile form shell. NewUserProfile and ProfileProtocol are inherited members, so
/// they are not declared here.
/// </summary>
public class ProfileIncomeHouseholdViewModel : BaseProfileViewModel, IProfileContentViewModel
{
    #region Constructors

    /// <summary>
    /// The pickers stay empty until InitializeAsync has run.
    /// </summary>
    public ProfileIncomeHouseholdViewModel(ProfileFormShellViewModel shellViewModel) : base(shellViewModel, nameof(ProfileIncomeHouseholdViewModel))
    {
    }

    #endregion

    #region Properties - Text

    /// <summary>
    /// Each Text_ property calls Localize on every read because it is expression-bodied, so
    /// re-reading a property picks up the current language.
    /// </summary>
    public string Text_Title => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Income_Title, "Income & Household");
    public string Text_Relationship_Status_SubTitle => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Relationship_SubTitle, "Relationship Status*");
    public string Text_Relationship_Error => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Relationship_Error, "Relationship cannot be empty.");
    public string Text_Household_Income_SubTitle => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Income_Income_SubTitle, "Combined Household Income*");
    public string Text_Household_Size_SubTitle => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Income_Household_Size_SubTitle, "Household Size*");
    public string Text_Income_Error => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Income_Error, "Income cannot be empty.");
    /// <summary>
    /// The two Select texts are read only once, as placeholder names, when InitializeAsync builds
    /// the lists. HasInitialized stops a rebuild, so a later language change does not rename those
    /// items.
    /// </summary>
    public string Text_Select_Relationship => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Income_Select_Relationship, "- Select Relationship -");
    public string Text_Select_Income => API.Language.Localize(I18NTokenSection.profile, I18NToken.Profile_Income_Select_Income, "- Select Income -");
    #endregion

    #region Properties

    /// <summary>
    /// Set only at the end of InitializeAsync, after all three lists are loaded. A call that stops
    /// early leaves it false, so a later call loads everything again.
    /// </summary>
    public bool HasInitialized { get; private set; }

    /// <summary>
    /// True only when the last validation saw a relationship with a non-blank id. ValidateForm
    /// reads this flag rather than the error flag.
    /// </summary>
    protected bool IsRelationshipSelected { get; set; }

    /// <summary>
    /// Same rule for income. Household has no such flag, so ValidateForm checks
    /// SelectedHouseholdSize for null directly.
    /// </summary>
    protected bool IsIncomeLevelSelected { get; set; }

    protected override string AnalyticsPageName => "Profile: Income";

    #endregion

    #region Properties - Observable

    private List<Relationship> _relationshipItemsSource;
    public List<Relationship> RelationshipItemsSource
    {
        get { return _relationshipItemsSource; }
        set { SetProperty(ref _relationshipItemsSource, value); }
    }

    private List<IncomeLevel> _incomeItemsSource;
    public List<IncomeLevel> IncomeItemsSource
    {
        get { return _incomeItemsSource; }
        set { SetProperty(ref _incomeItemsSource, value); }
    }

    private List<Household> _householdSizeItemsSource;
    public List<Household> HouseholdSizeItemsSource
    {
        get { return _householdSizeItemsSource; }
        set { SetProperty(ref _householdSizeItemsSource, value); }
    }

    private Relationship _selectedRelationship;
    public Relationship SelectedRelationship
    {
        get { return _selectedRelationship; }
        set { SetProperty(ref _selectedRelationship, value); }
    }

    private Household _selectedHouseholdSize;
    public Household SelectedHouseholdSize
    {
        get { return _selectedHouseholdSize; }
        set { SetProperty(ref _selectedHouseholdSize, value); }
    }

    private bool _hasHouseholdError;
    public bool HasHouseholdError
    {
        get { return _hasHouseholdError; }
        set { SetProperty(ref _hasHouseholdError, value); }
    }

    private IncomeLevel _selectedIncomeLevel;
    public IncomeLevel SelectedIncomeLevel
    {
        get { return _selectedIncomeLevel; }
        set
        {
            SetProperty(ref _selectedIncomeLevel, value);
        }
    }

    private bool _hasRelationshipError;
    public bool HasRelationshipError
    {
        get { return _hasRelationshipError; }
        set { SetProperty(ref _hasRelationshipError, value); }
    }

    private bool _hasIncomeError;
    public bool HasIncomeError
    {
        get { return _hasIncomeError; }
        set { SetProperty(ref _hasIncomeError, value); }
    }

    /// <summary>
    /// Points the picker at the item's name field, so each entry shows its name rather than the
    /// object's ToString.
    /// </summary>
    private BindingBase _relationshipDisplayBinding;
    public BindingBase RelationshipDisplayBinding
    {
        get { return _relationshipDisplayBinding; }
        set { SetProperty(ref _relationshipDisplayBinding, value); }
    }

    private BindingBase _incomeDisplayBinding;
    public BindingBase IncomeDisplayBinding
    {
        get { return _incomeDisplayBinding; }
        set { SetProperty(ref _incomeDisplayBinding, value); }
    }

    #endregion

    #region Public Methods

    public Task InitializeAsync()
    {
        // The three lists are fetched one after another, each awaited in turn, not in parallel.
        return ExecuteFunction(nameof(InitializeAsync), async () =>
        {
            if (HasInitialized)
            {
                return;
            }

            //-- Relationship --
            var relationships = await ProfileProtocol.FetchRelationshipsAsync(true);
            // Ascending by priority. OrderBy is stable, so items with equal priority keep the
            // order in which they were fetched.
            relationships = relationships
                .OrderBy(r => r.priority)
                .ToList();

            //-- Create 'Select Relationship' item. Empty guid so that error appears if user doesn't select one. --
            var noRelationshipItem = new Relationship
            {
                relationship_name = Text_Select_Relationship,
                relationship_id = string.Empty
            };
            // The placeholder sits at index 0. Its empty id makes validation treat it as no
            // selection and makes ApplyRelationshipOnUserProfile null the profile's relationship
            // fields.
            relationships.Insert(0, noRelationshipItem);

            RelationshipItemsSource = relationships;
            RelationshipDisplayBinding = new Binding(nameof(Relationship.relationship_name));
            
            // Preselects the saved relationship. An item matches only when its id string exactly
            // equals the Guid's ToString form, which is lowercase with hyphens; with no match the
            // result is null. The change notification then validates and writes the same value
            // back to NewUserProfile.
            if (NewUserProfile is not null)
            {
                if (NewUserProfile.relationship_id.HasValue)
                {
                    SelectedRelationship = relationships
                        .FirstOrDefault(t => t.relationship_id == NewUserProfile.relationship_id.ToString());
                }
            }

            //-- Income --
            var incomes = await ProfileProtocol.FetchIncomeLevelsAsync(true);
            incomes = incomes
                .OrderBy(i => i.priority)
                .ToList();

            //-- Create 'Select Income' item. Empty guid so that error appears if user doesn't select one. --
            var noIncomeLevelItem = new IncomeLevel
            {
                income_level_name = Text_Select_Income,
                income_level_id = string.Empty
            };
            // Same placeholder rule as for relationships, so the income error shows until a real
            // band is chosen.
            incomes.Insert(0, noIncomeLevelItem);

            IncomeItemsSource = incomes;
            IncomeDisplayBinding = new Binding(nameof(IncomeLevel.income_level_name));
            
            if (NewUserProfile is not null)
            {
                if (NewUserProfile.income_level_id.HasValue)
                {
                    SelectedIncomeLevel = incomes
                        .FirstOrDefault(t => t.income_level_id == NewUserProfile.income_level_id.ToString());
                }
            }

            //-- Household --
            var households = await ProfileProtocol.FetchHouseholdsAsync(true);
            households = households
                .OrderBy(h => h.priority)
                .ToList();

            // Households get no placeholder, so the household check only looks for null.
            HouseholdSizeItemsSource = households.OrderBy(h => h.priority).ToList();

            if (NewUserProfile is not null)
            {
                if (NewUserProfile.household_id.HasValue)
                {
                    // Same exact string match against the Guid's ToString form; no match leaves
                    // the selection null and the household error set.
                    SelectedHouseholdSize = households
                        .FirstOrDefault(t => t.household_id == NewUserProfile.household_id.ToString());
                }
            }

            HasInitialized = true;
        });
    }

    /// <summary>
    /// Called when the shell shows this step; it forwards to the base appearing logic.
    /// </summary>
    public void OnFragmentAppear()
    {
        ExecuteMethod(nameof(OnFragmentAppear), () =>
        {
            base.OnAppearing();
        });
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The base notification is raised first, then the selection-specific work runs. For example,
    /// picking the income placeholder sets HasIncomeError to true and nulls income_level_id and
    /// income_level_name on NewUserProfile. Validation and Apply each read only the selected item,
    /// so their order does not change the outcome.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(SelectedRelationship))
            {
                ValidateRelationshipSelection();
                ApplyRelationshipOnUserProfile();
            }
            else if (propertyName == nameof(SelectedIncomeLevel))
            {
                ValidateIncomeSelection();
                ApplyIncomeLevelOnUserProfile();
            }
            else if (propertyName == nameof(SelectedHouseholdSize))
            {
                ValidateHouseholdSelection();
                ApplyHouseholdSizeOnUserProfile();
            }
        });
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Guid.Parse turns the item's id string into the Guid stored on the profile. A null item or
    /// blank id means no choice, so both the id and the name are nulled. Nothing is written when
    /// NewUserProfile is null.
    /// </summary>
    private void ApplyRelationshipOnUserProfile()
    {
        ExecuteMethod(nameof(ApplyRelationshipOnUserProfile), () =>
        {
            if (NewUserProfile is not null)
            {
                if (SelectedRelationship is not null && !string.IsNullOrWhiteSpace(SelectedRelationship.relationship_id))
                {
                    NewUserProfile.relationship_id = Guid.Parse(SelectedRelationship.relationship_id);
                    NewUserProfile.relationship_name = SelectedRelationship.relationship_name;
                }
                else
                {
                    NewUserProfile.relationship_id = null;
                    NewUserProfile.relationship_name = null;
                }
            }
        });
    }

    /// <summary>
    /// Same mapping for household size, storing household_name next to the parsed id.
    /// </summary>
    private void ApplyHouseholdSizeOnUserProfile()
    {
        ExecuteMethod(nameof(ApplyHouseholdSizeOnUserProfile), () =>
        {
            if (NewUserProfile is not null)
            {
                if (SelectedHouseholdSize is not null && !string.IsNullOrWhiteSpace(SelectedHouseholdSize.household_id))
                {
                    NewUserProfile.household_id = Guid.Parse(SelectedHouseholdSize.household_id);
                    NewUserProfile.household_name = SelectedHouseholdSize.household_name;
                }
                else
                {
                    NewUserProfile.household_id = null;
                    NewUserProfile.household_name = null;
                }
            }
        });
    }

    /// <summary>
    /// Same mapping for income, storing income_level_name next to the parsed id.
    /// </summary>
    private void ApplyIncomeLevelOnUserProfile()
    {
        ExecuteMethod(nameof(ApplyIncomeLevelOnUserProfile), () =>
        {
            if (NewUserProfile is not null)
            {
                if (SelectedIncomeLevel is not null && !string.IsNullOrWhiteSpace(SelectedIncomeLevel.income_level_id))
                {
                    NewUserProfile.income_level_id = Guid.Parse(SelectedIncomeLevel.income_level_id);
                    NewUserProfile.income_level_name = SelectedIncomeLevel.income_level_name;
                }
                else
                {
                    NewUserProfile.income_level_id = null;
                    NewUserProfile.income_level_name = null;
                }
            }
        });
    }

    #endregion

    #region Validation

    /// <summary>
    /// Both flags come from one test: a non-null item with a non-blank id. An id made only of
    /// whitespace counts as no selection.
    /// </summary>
    public void ValidateRelationshipSelection()
    {
        ExecuteMethod(nameof(ValidateRelationshipSelection), () =>
        {
            if (SelectedRelationship is not null && !string.IsNullOrWhiteSpace(SelectedRelationship.relationship_id))
            {
                IsRelationshipSelected = true;
                HasRelationshipError = false;
            }
            else
            {
                IsRelationshipSelected = false;
                HasRelationshipError = true;
            }
        });
    }

    public void ValidateIncomeSelection()
    {
        ExecuteMethod(nameof(ValidateIncomeSelection), () =>
        {
            if (SelectedIncomeLevel is not null && !string.IsNullOrWhiteSpace(SelectedIncomeLevel.income_level_id))
            {
                IsIncomeLevelSelected = true;
                HasIncomeError = false;
            }
            else
            {
                IsIncomeLevelSelected = false;
                HasIncomeError = true;
            }
        });
    }

    /// <summary>
    /// Only null counts as missing here. Any household item clears the error, whatever its id.
    /// </summary>
    public void ValidateHouseholdSelection()
    {
        ExecuteMethod(nameof(ValidateHouseholdSelection), () =>
        {
            if (SelectedHouseholdSize is null)
            {
                HasHouseholdError = true;
            }
            else
            {
                HasHouseholdError = false;
            }
        });
    }

    /// <summary>
    /// All three checks run first, so every error flag updates at once rather than stopping at the
    /// first failure. Any failure then shows one alert using the form error texts from the base and
    /// returns false, so the caller can keep the user on this step.
    /// </summary>
    public bool ValidateForm()
    {
        return ExecuteFunction(nameof(ValidateForm), () =>
        {
            ValidateRelationshipSelection();
            ValidateIncomeSelection();
            ValidateHouseholdSelection();

            if (!IsRelationshipSelected || !IsIncomeLevelSelected || SelectedHouseholdSize is null)
            {
                API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
                return false;
            }
            return true;
        });
    }

    #endregion

    #region Language Overriden Methods
    /// <summary>
    /// This step needs only the profile section's strings.
    /// </summary>
    protected override List<I18NTokenSection> GetLanguageSections()
    {
        return ExecuteFunction(nameof(GetLanguageSections), () =>
        {
            return [I18NTokenSection.profile];
        });
    }
    #endregion
}
