/*
 * A content view holding a current point count and a goal, plus two display strings, all as
 * bindable properties. Whenever the current points or the goal change, the property-change
 * override recomputes the GoalReached flag from them. The flag is set only from inside that
 * override and only while the goal is positive.
 */
using Obvetix.Native.UITests.Data;

namespace Obvetix.Native.Controls;

public partial class ProgressComponent : Obvetix.Native.Core.Elements.BaseContentView
{
    public static readonly BindableProperty CurrentPointsProperty = BindableProperty.Create(
        nameof(CurrentPoints),
        typeof(int),
        typeof(ProgressComponent));

    public static readonly BindableProperty GoalPointsProperty = BindableProperty.Create(
        nameof(GoalPoints),
        typeof(int),
        typeof(ProgressComponent));

    public static readonly BindableProperty ProgressPointsTextProperty = BindableProperty.Create(
        nameof(ProgressPointsText),
        typeof(string),
        typeof(ProgressComponent));

    public static readonly BindableProperty GoalReachedTextProperty = BindableProperty.Create(
        nameof(GoalReachedText),
        typeof(string),
        typeof(ProgressComponent));

    /// <summary>
    /// Backing field for GoalReached; it keeps its last value while GoalPoints is zero or negative.
    /// </summary>
    private bool _goalReached;

    public ProgressComponent()
        : base(nameof(ProgressComponent))
    {
        InitializeComponent();
    }

    public int CurrentPoints
    {
        get => (int)GetValue(CurrentPointsProperty);
        set => SetValue(CurrentPointsProperty, value);
    }

    public int GoalPoints
    {
        get => (int)GetValue(GoalPointsProperty);
        set => SetValue(GoalPointsProperty, value);
    }

    public string ProgressPointsText
    {
        get => (string)GetValue(ProgressPointsTextProperty);
        set => SetValue(ProgressPointsTextProperty, value);
    }

    public string GoalReachedText
    {
        get => (string)GetValue(GoalReachedTextProperty);
        set => SetValue(GoalReachedTextProperty, value);
    }

    public bool GoalReached
    {
        get => _goalReached;
        private set => SetProperty(ref _goalReached, value);
    }

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            base.OnPropertyChanged(propertyName);

            // Only the two numeric inputs trigger a recompute. For example, with 80 current and
            // 100 goal the flag is false; setting CurrentPoints to 100 makes it true.
            if (propertyName == CurrentPointsProperty.PropertyName ||
                propertyName == GoalPointsProperty.PropertyName)
            {
                // With a goal of 0, any non-negative count would count as reached, so no recompute
                // happens and the previous value stands.
                if (GoalPoints > 0)
                {
                    GoalReached = CurrentPoints >= GoalPoints;
                }
            }
        });
    }
}
