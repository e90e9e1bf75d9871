/*
 * Builds the parent section of the profile screen in code: a vertical stack of labels, a
 * single-choice list of parenting options, a child-count picker and a list of children. Every
 * control binds by property name to a ProfileParentViewModel member, so the paths resolve against
 * whatever BindingContext the view holds. The count picker, the children directions label and the
 * children list all take their visibility from HasChildrenAtHome, so they appear and hide
 * together. The two direction labels turn red while their error flag is true.
 */
using System;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Profile;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Pages.Profile.Fragments
{
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Pages/Profile/Fragments/ParentFragment.xaml")]
    public partial class ParentFragment : global::Obvetix.Native.Core.Elements.BaseContentView, global::Obvetix.Native.Pages.Profile.Fragments.IProfileFragment
    {
        /// <summary>
        /// Controls are added to the stack in the order listed, so that order is their
        /// top-to-bottom order on screen.
        /// </summary>
        private View BuildLayout()
        {
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, nameof(ProfileParentViewModel.Text_Title));

            var subtitleLabel = new Label();
            subtitleLabel.SetBinding(Label.TextProperty, nameof(ProfileParentViewModel.Text_Subtitle));

            var parentingList = new CollectionView { SelectionMode = SelectionMode.Single };
            parentingList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ProfileParentViewModel.ParentingItemsSource));
            // TwoWay sends a tapped row back into SelectedParenting, and a value set in the model
            // selects the matching row.
            parentingList.SetBinding(SelectableItemsView.SelectedItemProperty, nameof(ProfileParentViewModel.SelectedParenting), BindingMode.TwoWay);

            var directionsLabel = new Label();
            directionsLabel.SetBinding(Label.TextProperty, nameof(ProfileParentViewModel.Text_Directions));
            directionsLabel.Triggers.Add(CreateErrorTrigger(nameof(ProfileParentViewModel.HasParentError)));

            var childrenCountPicker = new Picker();
            childrenCountPicker.SetBinding(Picker.ItemsSourceProperty, nameof(ProfileParentViewModel.ChildrenCountItemsSource));
            childrenCountPicker.SetBinding(VisualElement.IsVisibleProperty, nameof(ProfileParentViewModel.HasChildrenAtHome));
            // TwoWay also writes the chosen count back to SelectedChildCount.
            childrenCountPicker.SetBinding(Picker.SelectedItemProperty, nameof(ProfileParentViewModel.SelectedChildCount), BindingMode.TwoWay);

            var childrenDirectionsLabel = new Label();
            childrenDirectionsLabel.SetBinding(Label.TextProperty, nameof(ProfileParentViewModel.Text_Children_Directions));
            childrenDirectionsLabel.Triggers.Add(CreateErrorTrigger(nameof(ProfileParentViewModel.HasChildrenError)));
            childrenDirectionsLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ProfileParentViewModel.HasChildrenAtHome));

            var childrenList = new CollectionView();
            childrenList.SetBinding(ItemsView.ItemsSourceProperty, nameof(ProfileParentViewModel.ChildrenList));
            childrenList.SetBinding(VisualElement.IsVisibleProperty, nameof(ProfileParentViewModel.HasChildrenAtHome));

            return new VerticalStackLayout
            {
                Children =
                {
                    titleLabel,
                    subtitleLabel,
                    parentingList,
                    directionsLabel,
                    childrenCountPicker,
                    childrenDirectionsLabel,
                    childrenList
                }
            };
        }

        /// <summary>
        /// Returns a new trigger on each call, so every label gets its own instance bound to its
        /// own flag path.
        /// </summary>
        private static DataTrigger CreateErrorTrigger(string errorPath)
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(errorPath),
                Value = true
            };
            // The setter applies only while the bound value equals true; once it leaves true, the
            // label's earlier text color comes back.
            trigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.Red });
            return trigger;
        }
    }
}
