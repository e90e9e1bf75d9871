/*
 * Drives a drop-down answer step whose list is filled only for State or Multi_Select_Dropdown
 * missions. OnInit starts a background fetch of states from the application cache and builds the
 * item list with a leading placeholder entry. Setting DropDownSelectedItem recomputes the selected
 * and error flags. SubmitAsync sends the chosen item's ID as the response value unless the error
 * flag is set. Because the fetch is fire-and-forget, DropDownItemSource can still be unset when
 * the view first binds, and it is assigned once the fetch completes.
 */
using Obvetix.Native.Core;
using Enums = Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Suzy.SDK.Models;
using Suzy.SDK.Models.Requests;

namespace Obvetix.Native.ViewModels.Actions;

public class ActionDropDownViewModel : ActionViewModel<ActionRouteInfo>
{
    #region Texts
    public string Text_Select_State => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_Select_State, "- Select State -");
    public string Text_Registration_State_Label => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_State_Label, "State");
    public string Text_State_ErrorMessage => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_State_ErrorMessage, "Please select your state");
    public string Text_Dropdown_Placeholder => API.Language.Localize(Enums.I18NTokenSection.mission, Enums.I18NToken.Mission_State_Dropdown_Placeholder, "Select one");
    #endregion
    
    #region OVERRIDES
    /// <summary>
    /// Counts as started only after a selection with a non-blank ID; choosing the placeholder entry
    /// counts as not started.
    /// </summary>
    public override bool HasStartedAnswering
    {
        get
        {
            return IsDropDownItemSelected;
        }
    }
    protected override string AnalyticsPageName => "Mission: DropDown";
    #endregion
    bool _isDropDownItemSelected;

    public bool IsDropDownItemSelected
    {
        get => _isDropDownItemSelected;
        set
        {
            SetProperty(ref _isDropDownItemSelected, value);
        }
    }
    List<DropDownItem> _dropDownItemSource;
    public List<DropDownItem> DropDownItemSource
    {
        get => _dropDownItemSource;
        set
        {
            SetProperty(ref _dropDownItemSource, value);
        }
    }
    DropDownItem _dropDownSelectedItem;
    public DropDownItem DropDownSelectedItem
    {
        get => _dropDownSelectedItem;
        set
        {
            SetProperty(ref _dropDownSelectedItem, value);
            // The flags are recomputed on every assignment, so setting the selection back to null
            // also raises the error state.
            HandleDropDownSelection();
            
        }
    }
    bool _hasDropDownError;
    public bool HasDropDownError
    {
        get => _hasDropDownError;
        set
        {
            SetProperty(ref _hasDropDownError, value);
        }
    }
    BindingBase _dropDownDisplayItem;
    public BindingBase DropDownDisplayItem
    {
        get => _dropDownDisplayItem;
        set
        {
            SetProperty(ref _dropDownDisplayItem, value);
        }
    }


    public override void OnInit()
    {
    
        // SafeFireAndForget means OnInit returns without waiting for the state fetch, so code that
        // reads DropDownItemSource right after init may find it unset.
        ExecuteMethodAsync(nameof(OnInit), async () =>
        {
            
            base.OnInit();
            QuestionText = TextProcessor.ParseMarkDown(20, Action.open_ended.question, Core.Utilities.ResourcesUtility.GetStyleResource("Header2Medium"));
            
            if (Route.Mission.tutorial_map_kind is TutorialMapKind.State or TutorialMapKind.Multi_Select_Dropdown)
            {
                // The binding uses the Text path, so the picker displays each DropDownItem by its
                // Text property.
                DropDownDisplayItem = new Binding(nameof(DropDownItem.Text));
                
                var states = await API.Application.Data.Cache.FetchStatesAsync(true);
                // If the fetch returns null, the source list is left as it was, and the picker
                // gets no items from this call.
                if (states != null)
                {
                    var items = states.Select(state => new DropDownItem
                    {
                        ID = state.state_id,
                        Text = state.state_long
                    }).ToList();
                    // The placeholder goes first with an empty ID. HandleDropDownSelection treats
                    // an empty or whitespace ID as no selection, so picking the placeholder sets
                    // HasDropDownError instead of recording an answer.
                    DropDownItem emptyItem = new DropDownItem { Text = Text_Select_State, ID = string.Empty };
                    items.Insert(0, emptyItem);
                    DropDownItemSource = items;
                }
            }
        }).SafeFireAndForget();
    }
    void HandleDropDownSelection()
    {
        ExecuteMethod(nameof(HandleDropDownSelection), () =>
        {
            // A null item and a blank ID are handled the same way: both clear
            // IsDropDownItemSelected and set HasDropDownError. Any other ID flips both flags the
            // other way.
            if (DropDownSelectedItem == null || string.IsNullOrWhiteSpace(DropDownSelectedItem.ID))
            {
                IsDropDownItemSelected = false;
                HasDropDownError = true;
            }
            else
            {
                IsDropDownItemSelected = true;
                HasDropDownError = false;
            }
        });
    }
    public override Task SubmitAsync()
    {
        return ExecuteMethodAsync(nameof(SubmitAsync), async () =>
        {
            // An error left by the last selection stops the submit before the base submit and
            // before the response is built.
            if (HasDropDownError)
            {
                return;
            }
            await base.SubmitAsync();
            // The response value is the selected item's ID, which for fetched states is the
            // state_id of the chosen state.
            var input = new ActionResponseInput
            {
                action_id = Action.action_id,
                correlation_data = Action.correlation_data,
                response_value = DropDownSelectedItem.ID,
                answer_id = Action.open_ended.answer_id
            };
            await ProcessSubmitAsync(input);
        });
    }
}
