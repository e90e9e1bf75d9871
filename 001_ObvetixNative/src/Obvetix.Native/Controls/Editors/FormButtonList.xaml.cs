/*
 * Shows a labelled set of tappable options, one framed label per entry in ItemsSource, and writes
 * the tapped entry back to SelectedItem. Replacing ItemsSource rebuilds the option frames inside
 * parentStackLayout, a SelectedItem change restyles them, and HasError moves lblHeader between
 * "Error" and "Normal" states. Each frame's tap recognizer runs ChooseItemCommand with its own
 * item, which sets SelectedItem and so loops back through OnPropertyChanged to restyle every
 * option. Selection is matched by comparing label text with SelectedItem.ToString(), so options
 * with equal text appear selected together.
 */
using Microsoft.Maui.Controls;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.UITests.Data;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Controls.Editors;

public partial class FormButtonList : BaseContentView
{
    public static BindableProperty LabelTextProperty =
        BindableProperty.Create(nameof(LabelText), typeof(string), typeof(FormButtonList),null, defaultBindingMode: BindingMode.OneWay);

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource),typeof(IList),typeof(FormButtonList),null,BindingMode.OneWay);

    public IList ItemsSource
    {
        get => (IList)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>
    /// Two-way, so a selection made by tapping flows back to the bound source.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(FormButtonList),null, BindingMode.TwoWay);
    
    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }
    
    /// <summary>
    /// Defaults to false; two-way like SelectedItem.
    /// </summary>
    public static readonly BindableProperty HasErrorProperty =
        BindableProperty.Create(nameof(HasError), typeof(bool), typeof(FormButtonList), defaultBindingMode: BindingMode.TwoWay);
    
    public bool HasError
    {
        get => (bool)GetValue(HasErrorProperty);
        set => SetValue(HasErrorProperty, value);
    }

    private Command<object> _chooseItemCommand;

    public Command<object> ChooseItemCommand
    {
        // Created on first read and cached, so every option frame's recognizer shares one command
        // instance.
        get => _chooseItemCommand ?? (_chooseItemCommand = new Command<object>(ChooseItem));
    }

    /// <summary>
    /// Accepts any object without checking it belongs to ItemsSource; the resulting property change
    /// drives ApplyVisualStateForItems.
    /// </summary>
    protected void ChooseItem(object selectedItem)
    {
        ExecuteMethod(nameof(ChooseItem), () =>
        {
            SelectedItem = selectedItem;
        });
    }
    
    public FormButtonList() : base(nameof(FormButtonList))
    {
        InitializeComponent();
    }

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        ExecuteMethod(nameof(OnPropertyChanged), () =>
        {
            // Runs before the branches so the normal change notification still goes out ahead of
            // any restyling.
            base.OnPropertyChanged(propertyName);
            
            // Reached only when the list object itself is replaced; items added to the same list
            // do not arrive here, so frames are not rebuilt for them.
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                BindStackLayoutItems();
            }
            else if (propertyName == SelectedItemProperty.PropertyName)
            {
                ApplyVisualStateForItems();
            }
            else if (propertyName == HasErrorProperty.PropertyName)
            {
                VisualStateManager.GoToState(lblHeader, HasError ? "Error" : "Normal");
            }
        });
    }

    protected void BindStackLayoutItems()
    {
        ExecuteMethod(nameof(BindStackLayoutItems), () =>
        {
            // Removes only Frame children, leaving any other children of the layout in place;
            // ToList takes a snapshot first because removing while enumerating Children would
            // change the collection being walked.
            foreach (var oldFrame in parentStackLayout.Children.OfType<Frame>().ToList())
                parentStackLayout.Children.Remove(oldFrame);

            // A null list leaves the layout with no option frames.
            if (ItemsSource == null)
                return;
            
            // New frames are appended in list order after whatever children remain.
            for (int i = 0; i < ItemsSource.Count; i++)
            {
                var item = ItemsSource[i];
                var displayComponent = CreateDisplayComponentForItem(item);
                parentStackLayout.Children.Add(displayComponent);
            }

            // Needed because a SelectedItem set before the list arrived had no frames to style
            // yet.
            ApplyVisualStateForItems();
        });
    }

    protected void ApplyVisualStateForItems()
    {
        ExecuteMethod(nameof(ApplyVisualStateForItems), () =>
        {
            // Each frame becomes Selected when its label text equals SelectedItem.ToString(); for
            // items "Cat" and "Dog" with SelectedItem "Dog", the states are Unselected then
            // Selected.
            if (SelectedItem != null && parentStackLayout.Children.Count > 0)
            {
                foreach (var frame in parentStackLayout.Children.OfType<Frame>())
                {
                    // The cast holds for frames built by CreateDisplayComponentForItem, whose
                    // content is always a Label.
                    var labelSub = (Label)frame.Content;
                    var state = "Unselected";

                    if (labelSub.Text == SelectedItem?.ToString())
                    {
                        state = "Selected";
                    }
                    
                    // Label and frame switch state together so text and border styles stay in
                    // step.
                    VisualStateManager.GoToState(labelSub, state);
                    VisualStateManager.GoToState(frame, state);
                }
            }
            else if (parentStackLayout.Children.Count > 0)
            {
                // With no selection, every option is reset to Unselected.
                foreach (var frame in parentStackLayout.Children.OfType<Frame>())
                {
                    VisualStateManager.GoToState((Label)frame.Content, "Unselected");
                    VisualStateManager.GoToState(frame, "Unselected");
                }
            }
        });
    }
    
    private Frame CreateDisplayComponentForItem(object item)
    {
        return ExecuteFunction(nameof(CreateDisplayComponentForItem), () =>
        {
            // Every option frame gets the same AutomationId and a fixed height of 48.
            var parentFrame = new Frame()
            {
                HasShadow = false,
                CornerRadius = 5,
                Padding = 0,
                Margin = 0,
                HeightRequest = 48,
                Style = ResourcesUtility.GetStyleResource("FormButtonListVSMFrameState"),
                BackgroundColor = ResourcesUtility.GetColorResource("SegmentUnselectedBackgroundColor", Colors.Transparent), 
                BorderColor = ResourcesUtility.GetColorResource("SegmentUnselectedBorderColor", Color.FromArgb("#312C4A")),
                AutomationId = Automation.ProfileShellPage_FormListOption
            };
            // The item object itself, not its text, becomes the command parameter, so ChooseItem
            // receives the original entry.
            parentFrame.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = ChooseItemCommand,
                CommandParameter = item
            });
            
            var label = new Label()
            {
                Text = item?.ToString() ?? string.Empty,
                FontFamily = "QuicksandBold",
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Style = ResourcesUtility.GetStyleResource("FormButtonListVSMLabelState"),
                TextColor = ResourcesUtility.GetColorResource("ButtonListNoOptionSelectedTextColor", Colors.White),
            };
            parentFrame.Content = label;
            
            return parentFrame;
        });
    }
}
