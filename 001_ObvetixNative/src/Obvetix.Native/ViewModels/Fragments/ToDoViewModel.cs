using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Core.Parameters;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Survey;
using Obvetix.Native.ViewModels.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.ViewModels.Fragments;

public class ToDoViewModel : BaseViewModel
{
    private ObservableCollection<ToDoItem> _toDoCells;
    private bool _isEmpty;
    private Color _backgroundColor;

    public ToDoViewModel(INavigation navigation, IDashboardVisual dashboardVisual, DashboardViewModel dashboardViewModel) : base(nameof(ToDoViewModel), navigation, true)
    {
        DashboardVisual = dashboardVisual;
        DashboardViewModel = dashboardViewModel;
        BackgroundColor = ResourcesUtility.GetColorResource("ColorBlue", Color.FromArgb("#3589F9"));
    }

    public string Text_InProgress_Title => API.Language.Localize(I18NTokenSection.dashboard, I18NToken.Dashboard_InProgress_Title, "In Progress");

    public IDashboardVisual DashboardVisual { get; set; }
    public DashboardViewModel DashboardViewModel { get; set; }
    public IMissionProtocol MissionProtocol => API.Application.MissionProtocol;

    protected override string AnalyticsPageName => "Dashboard: In Progress";

    public ObservableCollection<ToDoItem> ToDoCells
    {
        get => _toDoCells;
        set => SetProperty(ref _toDoCells, value);
    }

    public bool IsEmpty
    {
        get => _isEmpty;
        set => SetProperty(ref _isEmpty, value);
    }

    public Color BackgroundColor
    {
        get => _backgroundColor;
        set => SetProperty(ref _backgroundColor, value);
    }

    public void OnAppearInTab()
    {
        ExecuteMethod(nameof(OnAppearInTab), () =>
        {
            LoadCellsAsync().SafeFireAndForget();
        });
    }

    private Task LoadCellsAsync()
    {
        return ExecuteMethodAsync(nameof(LoadCellsAsync), async () =>
        {
            var missions = await MissionProtocol.FetchInProgressMissionsAsync(true) ?? [];
            var cellColor = ResourcesUtility.GetColorResource("ResumeSurveyMissionColor", Color.FromArgb("#2F59ED"));
            var items = missions.Select(mission => new ToDoItem
            {
                Kind = ToDoPageKind.CellFragment,
                ToDoViewModel = this,
                Cell = new Cell
                {
                    mission_id = mission.mission_id,
                    Title = mission.mission_caption,
                    Description = mission.mission_description,
                    CellColor = cellColor
                }
            }).ToList();

            if (items.Count > 0)
            {
                items.Insert(0, new ToDoItem
                {
                    Kind = ToDoPageKind.InProgressHeader,
                    ToDoViewModel = this,
                    HeaderTitle = Text_InProgress_Title
                });
            }

            ToDoCells = new ObservableCollection<ToDoItem>(items);
            IsEmpty = missions.Count == 0;
        });
    }

    public Task OpenCellAsync(Cell cell)
    {
        return ExecuteMethodOrSkipAsync(nameof(OpenCellAsync), async () =>
        {
            var parameters = new SurveyResumeParameters
            {
                Cell = cell,
                ToDoViewModel = this
            };
            await Navigation.GoToAsync<SurveyResumePage, SurveyResumeParameters>(parameters);
        });
    }

    public Task CloseResumePageAsync()
    {
        return ExecuteMethodAsync(nameof(CloseResumePageAsync), async () =>
        {
            await Navigation.GoBackAsync();
        });
    }

    public Task StartResumeSurveyAsync(Cell cell)
    {
        return ExecuteMethodAsync(nameof(StartResumeSurveyAsync), async () =>
        {
            await Navigation.GoBackAsync();

            if (cell?.mission_id is not Guid missionID)
            {
                return;
            }

            // The mission reopens through the gameboard, on the board tile that holds it or on a tile of its own.
            var gameboard = DashboardViewModel.GameboardViewModel;
            var tile = gameboard.AllTiles?.FirstOrDefault(t => t.mission_id == missionID)
                       ?? new Tile { Position = -1, mission_id = missionID, Color = cell.CellColor };

            await gameboard.OpenTileAsync(tile, _ => LoadCellsAsync(), _ => Task.CompletedTask);
        });
    }
}
