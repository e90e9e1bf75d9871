/*
 * Builds the view for one redeem item: a vertical stack of a title label, a details label and two
 * goal fragments, all bound to the item. Both fragments get the whole item as their binding
 * context. The goal card's visibility runs through the NegateBoolConverter resource, while the
 * progress fragment binds HasGoalBeenSet directly. Every style, colour and converter is resolved
 * by LookupResource at build time.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace __XamlGeneratedCode__
{
    public partial class __Type819F68FC4346363F : ResourceDictionary
    {
        private sealed partial class cp
        {
            internal object LoadDataTemplate()
            {
                VerticalStackLayout layout = new VerticalStackLayout();
                // Puts 2 units of spacing between each pair of children.
                layout.SetValue(StackBase.SpacingProperty, 2d);

                Label title = new Label();
                title.SetBinding(Label.TextProperty, new Binding("Title"));
                title.SetValue(VisualElement.StyleProperty, LookupResource("Header1"));
                title.SetValue(Label.TextColorProperty, LookupResource("BodyTextColor"));
                layout.Children.Add(title);

                Label details = new Label();
                details.SetBinding(Label.TextProperty, new Binding("Details"));
                details.SetValue(VisualElement.StyleProperty, LookupResource("BodyCopy"));
                details.SetValue(Label.TextColorProperty, LookupResource("BodyTextColor"));
                // A bottom margin of 15 separates the text from the goal fragments below.
                details.SetValue(View.MarginProperty, new Microsoft.Maui.Thickness(0d, 0d, 0d, 15d));
                layout.Children.Add(details);

                RewardGoalCardFragment goalCard = new RewardGoalCardFragment();
                // The "." path hands the fragment the same item object the template is bound to.
                goalCard.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
                goalCard.SetValue(View.MarginProperty, new Microsoft.Maui.Thickness(0d, 0d, 0d, 20d));
                // The converter is fetched when the template is built, so a missing key throws and
                // the view is not created.
                goalCard.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("HasGoalBeenSet", converter: (IValueConverter)LookupResource("NegateBoolConverter")));
                layout.Children.Add(goalCard);

                RewardGoalProgressFragment goalProgress = new RewardGoalProgressFragment();
                goalProgress.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
                goalProgress.SetValue(View.MarginProperty, new Microsoft.Maui.Thickness(0d, 0d, 0d, 20d));
                goalProgress.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasGoalBeenSet"));
                layout.Children.Add(goalProgress);

                return layout;
            }

            private object LookupResource(string key)
            {
                // When parentValues is null, the search skips to the application resources.
                if (parentValues != null)
                {
                    // The first match in enumeration order wins, so a key defined in two parents
                    // resolves to the earlier one.
                    foreach (object parent in parentValues)
                    {
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object value))
                            return value;
                        // A provider's Resources are read only when IsResourcesCreated is true.
                        if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                            return value;
                    }
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                // This is reached only when neither the parents nor the application define the
                // key.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
