/*
 * Backs the fourth registration step, which collects city, state, zip code and household income
 * and, when shown, agreement to the terms of service and privacy policy. InitializeDataAsync fills
 * the state and income pick lists and builds the tappable agreement text once per instance.
 * ValidateData checks the fields in a fixed order. At the first failure, ApplyPageFourErrors shows
 * one alert and recomputes the error flag of every field together. OnPropertyChanged and the terms
 * command update single flags as the user edits, so some error labels clear or appear without
 * another validation pass.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.ViewModels.Fragments
{
    public class RegistrationFragmentFourViewModel : BaseViewModel, IRegistrationValidationViewModel
    {
        #region Private Members

        /// <summary>
        /// Guards InitializeDataAsync so the lists and the agreement text are built only once per
        /// view model.
        /// </summary>
        private bool _initialized;

        private List<StateProvience> _stateItemSource;
        private string _city;
        private bool _hasCityError;
        private StateProvience _stateSelectedItem;
        private bool _hasStateError;
        private string _zipcode;
        private bool _isZipcodeErrorVisible;
        private bool _isZipcodeValid;
        private bool _hasAcceptedTerms;
        private CheckBoxState _termsCheckboxState;
        private bool _hasTermsError;
        private BindingBase _stateDisplayItem;
        private FormattedString _termsAgreeString;

        private List<IncomeLevel> _incomeLevelItemSource;
        private BindingBase _incomeLevelDisplayItem;
        private IncomeLevel _incomeLevel;
        private bool _isIncomeLevelSelected; 
        private bool _hasIncomeLevelError;

        private bool _shouldShowTermsAgreement;

        private Command _onTermsAcceptedTappedCommand;

        #endregion

        #region Public Properties

        /// <summary>
        /// Each text property calls Localize on every read, passing a section, a token and English
        /// text. The sections used here are register and menu, the two listed by
        /// GetLanguageSections.
        /// </summary>
        public string Text_Title_Fragment_Four => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Page_Four_H1, "Almost done...");

        public string Text_Body_Fragment_Four => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Page_Four_Body, "Your city and state help us match relevant questions to your location.");

        public string Text_City => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_City, "City");

        public string Text_City_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_City_Placeholder, "City where you live");

        public string Text_City_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_City_ErrorMessage, "Please enter your city");

        public string Text_Zipcode => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Zipcode, "Zip Code");

        public string Text_Zipcode_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Zipcode_Placeholder, "Zip Code");

        public string Text_Zipcode_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Zipcode_ErrorMessage, "Please enter your zipcode");

        public string Text_Registration_State_Label => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_State_Label, "State");

        public string Text_State_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_State_ErrorMessage, "Please select your state");

        public string Text_Registration_Agree_Title => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_Title, "Agree to terms");

        public string Text_PrivacyPolicyTitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_PrivacyPolicy, "Privacy Policy");

        public string Text_TermsOfServiceTitle => API.Language.Localize(I18NTokenSection.menu, I18NToken.MenuPage_TermsOfService, "Terms Of Service");

        public string Text_Registration_Agree_Summary_TermsOfService => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_Summary_TermsOfService, "Terms Of Service");

        public string Text_Registration_Agree_Summary_PrivacyPolicy => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_Summary_PrivacyPolicy, "Privacy Policy");

        public string Text_Registration_Agree_Summary_Start => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_Summary_Start, "By signing up for Obvetix I agree to Obvetix's ");

        public string Text_Registration_Agree_Summary_And => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Agree_SummaryAnd, " and ");

        public string Text_Form_Error_Title_Terms => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Error_Title_Terms, "Please agree to terms");

        public string Text_Form_Error_Body_Terms => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Error_Body_Terms, "You must agree to Obvetix's Terms and Privacy Policy in order to finish account activation.");

        public string Text_Terms_ErrorMessage => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Terms_ErrorMessage, "Please agree to terms");

        public string Text_Select_State => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Select_State, "- Select State -");

        public string Text_Income_Level_Title => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Income_Level_Title, "Combined household income");

        public string Text_Dropdown_Error => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Dropdown_Error_Text, "Please make a selection");

        public string Text_Dropdown_Placeholder => API.Language.Localize(I18NTokenSection.register, I18NToken.Registration_Dropdown_Placeholder, "Select one");

        public bool IsFinalValidation { get; } = true;

        public List<StateProvience> StateItemSource { get => _stateItemSource; set => SetProperty(ref _stateItemSource, value); }

        public string City { get => _city; set => SetProperty(ref _city, value); }

        public bool HasCityError { get => _hasCityError; set => SetProperty(ref _hasCityError, value); }

        public StateProvience StateSelectedItem { get => _stateSelectedItem; set => SetProperty(ref _stateSelectedItem, value); }

        public bool HasStateError { get => _hasStateError; set => SetProperty(ref _hasStateError, value); }

        /// <summary>
        /// Unlike its neighbours, this property raises no change notification and is not assigned
        /// anywhere in this class. ApplyCustomErrorsForState reads it instead of StateSelectedItem.
        /// </summary>
        public bool IsStateSelected { get; set; }

        public string Zipcode { get => _zipcode; set => SetProperty(ref _zipcode, value); }

        public bool IsZipcodeErrorVisible { get => _isZipcodeErrorVisible; set => SetProperty(ref _isZipcodeErrorVisible, value); }

        /// <summary>
        /// ValidateData requires this to be true besides a non-blank Zipcode, while the zip code
        /// error label reflects blankness alone.
        /// </summary>
        public bool IsZipcodeValid { get => _isZipcodeValid; set => SetProperty(ref _isZipcodeValid, value); }

        public bool HasAcceptedTerms { get => _hasAcceptedTerms; set => SetProperty(ref _hasAcceptedTerms, value); }

        public CheckBoxState TermsCheckboxState { get => _termsCheckboxState; set => SetProperty(ref _termsCheckboxState, value); }

        public bool HasTermsError { get => _hasTermsError; set => SetProperty(ref _hasTermsError, value); }

        public BindingBase StateDisplayItem { get => _stateDisplayItem; set => SetProperty(ref _stateDisplayItem, value); }

        public FormattedString TermsAgreeString { get => _termsAgreeString; set => SetProperty(ref _termsAgreeString, value); }

        public List<IncomeLevel> IncomeLevelItemSource { get => _incomeLevelItemSource; set => SetProperty(ref _incomeLevelItemSource, value); }

        public BindingBase IncomeLevelDisplayItem { get => _incomeLevelDisplayItem; set => SetProperty(ref _incomeLevelDisplayItem, value); }

        public IncomeLevel IncomeLevel { get => _incomeLevel; set => SetProperty(ref _incomeLevel, value); }

        public bool IsIncomeLevelSelected { get => _isIncomeLevelSelected; set => SetProperty(ref _isIncomeLevelSelected, value); }

        public bool HasIncomeLevelError { get => _hasIncomeLevelError; set => SetProperty(ref _hasIncomeLevelError, value); }

        public bool ShouldShowTermsAgreement { get => _shouldShowTermsAgreement; set => SetProperty(ref _shouldShowTermsAgreement, value); }

        /// <summary>
        /// Created on first read and reused afterwards, so every binding sees the same Command
        /// instance.
        /// </summary>
        public Command OnTermsAcceptedTappedCommand => _onTermsAcceptedTappedCommand ?? (_onTermsAcceptedTappedCommand = new Command(OnTermsAcceptedTapped));

        #endregion
        

        #region Commands

        /// <summary>
        /// Toggles acceptance. Accepting sets on_enabled and clears any terms error. Unchecking
        /// only resets the box to off_enabled and leaves HasTermsError unchanged.
        /// </summary>
        protected void OnTermsAcceptedTapped()
        {
            ExecuteMethod(nameof(OnTermsAcceptedTapped), () =>
            {
                HasAcceptedTerms = !HasAcceptedTerms;
                if (HasAcceptedTerms)
                {
                    TermsCheckboxState = CheckBoxState.on_enabled;
                    HasTermsError = false;
                }
                else
                {
                    TermsCheckboxState = CheckBoxState.off_enabled;
                }
            });
        }

        #endregion

        #region Methods

        public Task InitializeDataAsync()
        {
            return ExecuteMethodAsync(nameof(InitializeDataAsync), async () => 
            {
                // Returning early stops a second call from rebuilding the lists and replacing the
                // agreement text. The flag is set last, so the guard takes effect only after the
                // whole body has run.
                if (_initialized) return;

                // The agreement block is hidden when SMS comes before profile. In that case
                // ValidateData also skips the terms check.
                ShouldShowTermsAgreement = !IsSmsPriorToProfileEnabled;

                // Binding paths name the model property each picker shows for an item:
                // income_level_name here and state_long below.
                IncomeLevelDisplayItem = new Binding("income_level_name");

                // Income levels are fetched only when none are loaded, so a list supplied
                // beforehand is kept.
                if (IncomeLevelItemSource == null || IncomeLevelItemSource.Count == 0)
                {
                    IncomeLevelItemSource = await API.Application.ProfileProtocol.FetchIncomeLevelsAsync(false);
                }

                TermsCheckboxState = CheckBoxState.off_enabled;

                // A placeholder state with an empty state_id heads the list so the picker has a
                // select row. ValidateData treats an empty state_id as no selection.
                var emptyState = new StateProvience { state_long = Text_Select_State, state_id = string.Empty };
                StateItemSource = new List<StateProvience> { emptyState };
                StateDisplayItem = new Binding("state_long");

                // The list just assigned holds only the placeholder, so Count is 1 and the cache
                // fetch runs on every first initialization. If the fetch returns null, the
                // placeholder-only list stays.
                if (StateItemSource == null || StateItemSource.Count < 2)
                {
                    var states = await API.Application.Data.Cache.FetchStatesAsync(true);
                    if (states != null)
                    {
                        // A fresh placeholder goes to index 0 of the fetched list. The picker then
                        // shows the placeholder first, followed by each fetched state in the order
                        // the cache returned them.
                        emptyState = new StateProvience { state_long = Text_Select_State, state_id = string.Empty };
                        states.Insert(0, emptyState);
                        StateItemSource = states;
                    }
                }

                // Builds four spans in order: the opening sentence, the privacy policy link, " and
                // ", and the terms of service link. The link spans are bold and grey, and each
                // carries a tap recognizer bound to its navigation command plus an automation id
                // for UI tests. The plain spans take the ThemeText color resource, with #FFF
                // passed as the second argument. Auto scaling is off on all four spans, so they
                // stay at size 16 whatever the system font size.
                var termsOfServiceOrPrivacyPolicy = new FormattedString();
                termsOfServiceOrPrivacyPolicy.Spans.Add(
                    new Span
                    {
                        FontFamily = "QuicksandMedium",
                        FontSize = 16d,
                        TextColor = Core.Utilities.ResourcesUtility.GetColorResource("ThemeText", Color.FromArgb("#FFF")),
                        Text = Text_Registration_Agree_Summary_Start,
                        FontAutoScalingEnabled = false
                    });
                termsOfServiceOrPrivacyPolicy.Spans.Add(
                    new Span
                    {
                        FontFamily = "QuicksandMedium",
                        FontSize = 16d,
                        TextColor = Color.FromArgb("#ACACAC"),
                        FontAttributes = FontAttributes.Bold,
                        Text = Text_Registration_Agree_Summary_PrivacyPolicy,
                        AutomationId = UITests.Data.Automation.RegistrationPage_PrivacyPolicyLink,
                        GestureRecognizers =
                        {
                            new TapGestureRecognizer
                            {
                                Command = NavigateToPrivacyPolicyCommand
                            }
                        },
                        FontAutoScalingEnabled = false

                    });
                termsOfServiceOrPrivacyPolicy.Spans.Add(
                    new Span
                    {
                        FontFamily = "QuicksandMedium",
                        FontSize = 16d,
                        TextColor = Core.Utilities.ResourcesUtility.GetColorResource("ThemeText", Color.FromArgb("#FFF")),
                        Text = Text_Registration_Agree_Summary_And,
                        FontAutoScalingEnabled = false
                    });
                termsOfServiceOrPrivacyPolicy.Spans.Add(
                    new Span
                    {
                        FontFamily = "QuicksandMedium",
                        FontSize = 16d,
                        TextColor = Color.FromArgb("#ACACAC"),
                        FontAttributes = FontAttributes.Bold,
                        Text = Text_Registration_Agree_Summary_TermsOfService,
                        AutomationId = UITests.Data.Automation.RegistrationPage_TermsOfServiceLink,
                        GestureRecognizers =
                        {
                            new TapGestureRecognizer
                            {
                                Command = ViewTermsOfServiceCommand
                            }
                        },
                        FontAutoScalingEnabled = false
                    });
                TermsAgreeString = termsOfServiceOrPrivacyPolicy;

                _initialized = true;
            });
        }

        /// <summary>
        /// Checks run in the order city, state, zip code, income level, terms, and stop at the
        /// first failure. For example, a blank city returns false at once even if the income level
        /// is also missing. ApplyPageFourErrors still flags both fields, because it recomputes
        /// every flag.
        /// </summary>
        public bool ValidateData()
        {
            return ExecuteFunction(nameof(ValidateData), () =>
            {
                if (string.IsNullOrWhiteSpace(City))
                {
                    ApplyPageFourErrors();
                    return false;
                }

                if (StateSelectedItem == null || string.IsNullOrWhiteSpace(StateSelectedItem.state_id))
                {
                    ApplyPageFourErrors();
                    return false;
                }

                // Fails for a blank value, and also for a non-blank Zipcode while IsZipcodeValid
                // is false.
                if (string.IsNullOrWhiteSpace(Zipcode) || !IsZipcodeValid)
                {
                    ApplyPageFourErrors();
                    return false;
                }

                if (IncomeLevel == null || string.IsNullOrWhiteSpace(IncomeLevel.income_level_id))
                {
                    ApplyPageFourErrors();
                    return false;
                }

                // Terms count only when the agreement is shown. With ShouldShowTermsAgreement
                // false, this check never fails.
                if (ShouldShowTermsAgreement && !HasAcceptedTerms)
                {
                    ApplyPageFourErrors();
                    return false;
                }

                return true;
            });
        }

        /// <summary>
        /// Shows exactly one alert. It uses the terms-specific message when the agreement is shown
        /// and not accepted, and the general form error otherwise. It then forces every field flag
        /// to be recomputed, so all problems appear together even though ValidateData stopped at
        /// the first one.
        /// </summary>
        protected void ApplyPageFourErrors()
        {
            ExecuteMethod(nameof(ApplyPageFourErrors), () =>
            {
                // Terms
                if (ShouldShowTermsAgreement && !HasAcceptedTerms)
                {
                    API.Dialogs.Alert(Text_Form_Error_Body_Terms, Text_Form_Error_Title_Terms);
                    // Gives the checkbox its error look. OnTermsAcceptedTapped replaces it with
                    // on_enabled when the user accepts.
                    TermsCheckboxState = CheckBoxState.error;
                    HasTermsError = true;
                }
                else
                {
                    API.Dialogs.Alert(Text_Form_Error_Body, Text_Form_Error_Title);
                }

                ApplyCustomErrorsForCity(true);
                ApplyCustomErrorsForState(true);
                ApplyCustomErrorsForZipcode(true);
                ApplyCustomErrorsForIncomeLevel();
            });
        }

        /// <summary>
        /// With force true, the flag mirrors whether City is blank. With force false, the flag is
        /// cleared whatever the value.
        /// </summary>
        private void ApplyCustomErrorsForCity(bool force)
        {
            ExecuteMethod(nameof(ApplyCustomErrorsForCity), () =>
            {
                if (force)
                {
                    HasCityError = string.IsNullOrWhiteSpace(City);
                }
                else
                {
                    HasCityError = false;
                }
            });
        }

        private void ApplyCustomErrorsForState(bool force)
        {
            ExecuteMethod(nameof(ApplyCustomErrorsForState), () =>
            {
                if (force)
                {
                    // The forced value comes from IsStateSelected, so whatever sets that property
                    // decides whether the state error shows.
                    HasStateError = !IsStateSelected;
                }
                else
                {
                    HasStateError = false;
                }
            });
        }

        protected void ApplyCustomErrorsForZipcode(bool force)
        {
            ExecuteMethod(nameof(ApplyCustomErrorsForZipcode), () =>
            {
                if (force)
                {
                    // Only blankness decides this label, while ValidateData also needs
                    // IsZipcodeValid to pass.
                    IsZipcodeErrorVisible = string.IsNullOrWhiteSpace(Zipcode);
                }
                else
                {
                    IsZipcodeErrorVisible = false;
                }
            });
        }

        /// <summary>
        /// Takes no force flag and always recomputes, so it can both raise and clear the error. It
        /// runs on each IncomeLevel change as well as from ApplyPageFourErrors.
        /// </summary>
        protected void ApplyCustomErrorsForIncomeLevel()
        {
            ExecuteMethod(nameof(ApplyCustomErrorsForIncomeLevel), () =>
            {
                HasIncomeLevelError = IncomeLevel == null || string.IsNullOrWhiteSpace(IncomeLevel.income_level_id);
            });
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// The base notification is raised first. Picking a state then clears the state error
        /// without rechecking it, and changing the income level recomputes that error at once. For
        /// example, choosing an income item with a non-empty income_level_id hides the income error
        /// immediately. City and zip code changes update no flags here.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = "")
        {
            ExecuteMethod(nameof(OnPropertyChanged), () =>
            {
                base.OnPropertyChanged(propertyName);

                switch (propertyName)
                {
                    case nameof(StateSelectedItem):
                    {
                        ApplyCustomErrorsForState(false);
                        break;
                    }
                    case nameof(IncomeLevel):
                    {
                        ApplyCustomErrorsForIncomeLevel();
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Lists the localization sections the text properties read from: register for the form
        /// text, and menu for the privacy policy and terms titles.
        /// </summary>
        protected override List<I18NTokenSection> GetLanguageSections()
        {
            return ExecuteFunction(nameof(GetLanguageSections), () =>
            {
                var sections = new List<I18NTokenSection>
                {
                    I18NTokenSection.register,
                    I18NTokenSection.menu
                };

                return sections;
            });
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Needs no setup here. The lists and the agreement text come from InitializeDataAsync.
        /// </summary>
        public RegistrationFragmentFourViewModel() { }
        #endregion
    }
}
