/*
 * Drives a date-answer step of a mission. OnInit sets the allowed date range and the error text.
 * The Date setter keeps IsDateEntered in step with whether a date is held, and SubmitAsync sends
 * that date as the response value. Birthday-kind missions get an earlier upper bound and the
 * minimum-age message instead of the general too-far-in-the-past message. DateMin, DateMax and
 * CustomErrorMessage keep their default values until OnInit has run.
 */
using System.Globalization;
using Obvetix.Native.Core;
using Enums = Obvetix.Native.Core.Enums;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.ViewModels.Actions;

public class ActionDatePickerViewModel : ActionViewModel<ActionRouteInfo>
{
    #region Texts
    public string Text_Date_Placeholder => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_Birthday_Placeholder, "Your birthday");
    public string Text_Birthday_MinAge_ErrorMessage => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_Birthday_MinAge_ErrorMessage, "You must be at least 13 to register");
    public string Text_MinDate_ErrorMessage => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_MinDate_ErrorMessage, "Date is too far in the past");
    #endregion
    
    #region OVERRIDES
    /// <summary>
    /// This check only looks at whether Date holds a value; it does not test the date against
    /// DateMin or DateMax.
    /// </summary>
    public override bool HasStartedAnswering
    {
        get
        {
            return Date.HasValue;
        }
    }
    #endregion
    string _customErrorMessage;

    public string CustomErrorMessage
    {
        get => _customErrorMessage;
        set
        {
            SetProperty(ref _customErrorMessage, value);
        }
    }
    bool _isDateEntered;
    public bool IsDateEntered
    {
        get => _isDateEntered;
        set
        {
            SetProperty(ref _isDateEntered, value);
        }
    }
    DateTime? _date;
    public DateTime? Date
    {
        get => _date;
        set
        {
            SetProperty(ref _date, value);
            // HandleDateChange is called after every assignment, even one with an unchanged value,
            // so IsDateEntered is always recomputed from the stored date.
            HandleDateChange();
        }
    }
    DateTime _dateMin;
    public DateTime DateMin
    {
        get => _dateMin;
        set
        {
            SetProperty(ref _dateMin, value);
        }
    }
    bool _isDateValid;
    public bool IsDateValid
    {
        get => _isDateValid;
        set
        {
            SetProperty(ref _isDateValid, value);
        }
    }
    bool _hasDateError;
    public bool HasDateError
    {
        get => _hasDateError;
        set
        {
            SetProperty(ref _hasDateError, value);
        }
    }
    DateTime _dateMax;
    public DateTime DateMax
    {
        get => _dateMax;
        set
        {
            SetProperty(ref _dateMax, value);
        }
    }
    public override void OnInit()
    {
        ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();
            
            // Both bounds come from DateTime.Now, the local clock at init time, time of day
            // included, so the range stays fixed until OnInit runs again.
            DateMin = DateTime.Now.AddYears(-AppAssumptions.MAX_YEARS_FOR_BIRTHDAY);
            DateMax = DateTime.Now;
            CustomErrorMessage = Text_MinDate_ErrorMessage;
            // For birthday missions the upper bound moves back by MIN_YEARS_FOR_BIRTHDAY years.
            // With a value of N, the latest allowed date is today's date N years ago, and the
            // message switches to the minimum-age text.
            if (Route.Mission.tutorial_map_kind == TutorialMapKind.Birthday)
            {
                DateMin = DateTime.Now.AddYears(-AppAssumptions.MAX_YEARS_FOR_BIRTHDAY);
                DateMax = DateTime.Now.AddYears(-AppAssumptions.MIN_YEARS_FOR_BIRTHDAY);
                CustomErrorMessage = Text_Birthday_MinAge_ErrorMessage;
            }
            QuestionText = TextProcessor.ParseMarkDown(20, Action.open_ended.question, Core.Utilities.ResourcesUtility.GetStyleResource("Header2Medium"));
            
        });
    }
    /// <summary>
    /// Maps the presence of a date to IsDateEntered: null gives false and any date gives true.
    /// </summary>
    void HandleDateChange()
    {
        ExecuteMethod(nameof(HandleDateChange), () =>
        {
            if (!Date.HasValue)
            {
                IsDateEntered = false;
                return;
            }
            
            IsDateEntered = true;
        });
    }
    public override Task SubmitAsync()
    {
        return ExecuteMethodAsync(nameof(SubmitAsync), async () =>
        {
            // When HasDateError is true nothing is sent; the method returns before the base submit
            // and before any response is built.
            if (HasDateError)
            {
                return;
            }
            await base.SubmitAsync();
            // The date is formatted with the invariant culture, which gives month/day/year
            // followed by the time, so the text does not vary with the device locale; with no date
            // the response value is an empty string.
            var input = new ActionResponseInput
            {
                action_id = Action.action_id,
                correlation_data = Action.correlation_data,
                response_value = Date.HasValue ? Date.Value.ToString(CultureInfo.InvariantCulture) : string.Empty,
                answer_id = Action.open_ended.answer_id
            };
            await ProcessSubmitAsync(input);
        });
    }
}
