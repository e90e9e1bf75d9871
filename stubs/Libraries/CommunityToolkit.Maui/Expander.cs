// Stand-in for CommunityToolkit.Maui (not served): the Expander. A tap on its header toggles IsExpanded; whenever
// IsExpanded changes it runs Command with CommandParameter and raises ExpandedChanged; its content is shown only while expanded.
using System.Windows.Input;
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Core
{
    public class ExpandedChangedEventArgs : EventArgs
    {
        public ExpandedChangedEventArgs(bool isExpanded)
        {
            IsExpanded = isExpanded;
        }

        public bool IsExpanded { get; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class Expander : ContentView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).HeaderChanged((View?)o, (View?)n));
        public static new readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).BodyChanged((View?)o, (View?)n));
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).ExpandedChangedTo((bool)n!));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Expander), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Expander), null);

        readonly VerticalStackLayout _layout = new() { Spacing = 0 };
        readonly TapGestureRecognizer _headerTap = new();

        public Expander()
        {
            _headerTap.Tapped += (_, _) => HeaderTapped();
            base.Content = _layout;
        }

        public View? Header { get => (View?)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        public new View? Content { get => (View?)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty)!; set => SetValue(IsExpandedProperty, value); }

        public ICommand? Command { get => (ICommand?)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler<ExpandedChangedEventArgs>? ExpandedChanged;

        void HeaderChanged(View? old, View? now)
        {
            if (old != null)
            {
                old.GestureRecognizers.Remove(_headerTap);
                _layout.Children.Remove(old);
            }
            if (now != null)
            {
                now.GestureRecognizers.Add(_headerTap);
                _layout.Children.Insert(0, now);
            }
        }

        void BodyChanged(View? old, View? now)
        {
            if (old != null)
            {
                _layout.Children.Remove(old);
            }
            if (now != null)
            {
                _layout.Children.Add(now);
            }
            Update();
        }

        void Update()
        {
            if (Content != null)
            {
                Content.IsVisible = IsExpanded;
            }
        }

        void HeaderTapped() => IsExpanded = !IsExpanded;

        void ExpandedChangedTo(bool isExpanded)
        {
            Update();
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
            ExpandedChanged?.Invoke(this, new ExpandedChangedEventArgs(isExpanded));
        }
    }
}
