/*
 * A segmented picker that lays out one equal-width, tappable framed label per entry of ItemsSource
 * in a single grid row. Tapping a frame runs ChooseItemCommand, which writes the tapped item to
 * SelectedItem unless IsSelectionLocked is true. OnPropertyChanged routes each change. A new
 * ItemsSource rebuilds the grid through BindGridItems and CreateDisplayComponentForItem. A new
 * SelectedItem re-runs ApplyVisualStateForItems, which marks frames by comparing label text.
 * HasError switches TextLabel between the "Normal" and "Error" visual states.
 */
using CommunityToolkit.Maui.Extensions;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.UITests.Data;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.Controls.Editors
{
    public partial class FormSegment : BaseContentView
    {
        #region BindableProperties With INotifyPropertyChanged Support (Bindable Dependency Properties)
        public static BindableProperty LabelTextProperty = BindableProperty.Create("LabelText", typeof(string), typeof(FormSegment), null);
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IList), typeof(FormSegment), null);
        /// <summary>
        /// Two-way, so a selection made by tapping flows back to whatever the property is bound to.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(FormSegment), null, BindingMode.TwoWay);
        /// <summary>
        /// While true, taps are ignored, but SelectedItem can still be set directly or through its
        /// binding.
        /// </summary>
        public static BindableProperty IsSelectionLockedProperty = BindableProperty.Create("IsSelectionLocked", typeof(bool), typeof(FormSegment), false, BindingMode.TwoWay);
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create("HasError", typeof(bool), typeof(FormSegment), null);
        #endregion

        /// <summary>
        /// Cached by ChooseItemCommand so every option frame shares one command instance.
        /// </summary>
        private Command<object> _chooseItemCommand;

        public FormSegment() : base("FormSegment")
        {
            InitializeComponent();
        }

        #region Bindable Properties
        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => (object)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool IsSelectionLocked
        {
            get => (bool)GetValue(IsSelectionLockedProperty);
            set => SetValue(IsSelectionLockedProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public Command<object> ChooseItemCommand
        {
            get => (_chooseItemCommand) ?? (_chooseItemCommand = new Command<object>(ChooseItem));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Receives the item passed as CommandParameter by the tapped frame; when locked,
        /// SelectedItem keeps its previous value.
        /// </summary>
        protected void ChooseItem(object selectedItem)
        {
            ExecuteMethod(nameof(ChooseItem), () =>
            {
                if (IsSelectionLocked == false)
                {
                    SelectedItem = selectedItem;
                }
            });
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            ExecuteMethod(nameof(OnPropertyChanged), () =>
            {
                // The base call runs first so normal change notification happens before the
                // control rebuilds or restyles itself.
                base.OnPropertyChanged(propertyName);

                // Fires only when a different list is assigned; adding to or removing from the
                // same list leaves the property value unchanged and does not rebuild the grid.
                if (propertyName == ItemsSourceProperty.PropertyName)
                {
                    BindGridItems();
                }
                else if (propertyName == SelectedItemProperty.PropertyName)
                {
                    ApplyVisualStateForItems();
                }
                else if (propertyName == HasErrorProperty.PropertyName)
                {
                    string visualState = "Normal";
                    if (HasError)
                    {
                        visualState = "Error";
                    }

                    VisualStateManager.GoToState(TextLabel, visualState);
                }
            });
        }

        protected void BindGridItems()
        {
            ExecuteMethod(nameof(BindGridItems), () =>
            {
                // Columns and children are both cleared so a shorter new list leaves no stale
                // columns or frames behind.
                optionsGrid.ColumnDefinitions.Clear();
                optionsGrid.Children.Clear();
                // Every column uses star width, so three items each get one third of the row.
                ColumnDefinition column = new ColumnDefinition
                {
                    Width = GridLength.Star
                };

                if (ItemsSource != null)
                {
                    for (int index = 0; index < ItemsSource.Count; index++)
                    {
                        object item = ItemsSource[index];
                        Frame itemFrame = CreateDisplayComponentForItem(item);

                        optionsGrid.ColumnDefinitions.Add(column);
                        // Item at index i goes to column i, row 0; for items A, B, C that gives A
                        // in column 0 and C in column 2.
                        optionsGrid.Add(itemFrame, index, 0);
                    }
                }

                // New frames start with unselected styling, so a SelectedItem set before
                // ItemsSource is highlighted here.
                ApplyVisualStateForItems();
            });
        }

        protected void ApplyVisualStateForItems()
        {
            ExecuteMethod(nameof(ApplyVisualStateForItems), () =>
            {
                // Matching is by text: an int SelectedItem 2 selects the label "2", and any items
                // whose ToString values are equal are all shown as selected.
                if ((SelectedItem != null) && (optionsGrid.Children.Count > 0))
                {
                    foreach (Frame option in optionsGrid.Children.OfType<Frame>())
                    {
                        // The cast relies on every frame's content being the Label built in
                        // CreateDisplayComponentForItem.
                        Label child = (Label)option.Content;
                        string visualState = "Unselected";
                        if (child.Text == SelectedItem.ToString())
                        {
                            visualState = "Selected";
                        }

                        VisualStateManager.GoToState(child, visualState);
                        VisualStateManager.GoToState(option, visualState);
                    }
                }
                else if (optionsGrid.Children.Count != 0)
                {
                    foreach (Frame option in optionsGrid.Children.OfType<Frame>())
                    {
                        VisualStateManager.GoToState((Label)option.Content, "Unselected");
                        VisualStateManager.GoToState(option, "Unselected");
                    }
                }
            });
        }

        protected Frame CreateDisplayComponentForItem(object item)
        {
            return ExecuteFunction<Frame>(nameof(CreateDisplayComponentForItem), () =>
            {
                Frame frame = new Frame
                {
                    HasShadow = false,
                    CornerRadius = 0,
                    Padding = 0,
                    Margin = 0,
                    Style = ResourcesUtility.GetStyleResource("FormSegmentVSMFrameState"),
                    BackgroundColor = ResourcesUtility.GetColorResource("SegmentUnselectedBackgroundColor", Colors.Transparent),
                    BorderColor = ResourcesUtility.GetColorResource("SegmentUnselectedBorderColor", Color.FromArgb("#312C4A")),
                    AutomationId = Automation.ProfileShellPage_FormSegmentOption,
                    GestureRecognizers = {
                        new TapGestureRecognizer
                        {
                            // The item itself, not its label text, is the command parameter, so
                            // SelectedItem receives the original object.
                            Command = ChooseItemCommand,
                            CommandParameter = item,
                        },
                    },
                };

                Label label = new Label
                {
                    Text = item?.ToString() ?? string.Empty,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 16,
                    Style = ResourcesUtility.GetStyleResource("FormSegmentVSMLabelState"),
                    FontFamily = "QuicksandRegular",
                    TextColor = ResourcesUtility.GetColorResource("SegmentUnselectedTextColor", Color.FromArgb("#99FFFFFF")),
                };
                frame.Content = label;

                // Grid placement is left to BindGridItems, which adds the frame at its column.
                return frame;
            });
        }
        #endregion
    }
}
