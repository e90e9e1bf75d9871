// Stands in for Microsoft.Maui.Controls' templates and item views: DataTemplate, DataTemplateSelector,
// ControlTemplate, ItemsView/CollectionView/CarouselView (items realised from their templates) and items layouts.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;

namespace Microsoft.Maui.Controls
{
    public class ElementTemplate
    {
        readonly Func<object>? _load;
        internal ElementTemplate() { }
        internal ElementTemplate(Func<object> load) { _load = load; }
        public Func<object>? LoadTemplate { get; set; }
        readonly List<(BindableProperty p, object? value, bool binding)> _values = new();

        public object CreateContent()
        {
            var load = LoadTemplate ?? _load ?? throw new InvalidOperationException("LoadTemplate should not be null");
            var content = load();
            if (content is BindableObject b)
                foreach (var (p, v, binding) in _values)
                    if (binding) b.SetBinding(p, (BindingBase)v!); else b.SetValue(p, v);
            return content;
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(() => Routing.Create(type)) { TemplateType = type; }
        internal Type? TemplateType { get; }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var t = OnSelectTemplate(item, container);
            if (t is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
            return t;
        }
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(Type type) : base(() => Activator.CreateInstance(type)!) { }
        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }

    public enum ItemsLayoutOrientation { Vertical, Horizontal }
    public enum ItemSizingStrategy { MeasureAllItems, MeasureFirstItem }
    public enum SelectionMode { None, Single, Multiple }

    public interface IItemsLayout { }

    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        protected ItemsLayout(ItemsLayoutOrientation orientation) { Orientation = orientation; }
        public ItemsLayoutOrientation Orientation { get; }
    }

    public class LinearItemsLayout : ItemsLayout
    {
        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public static readonly IItemsLayout CarouselDefault = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public double ItemSpacing { get; set; }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation) { }
        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }
        public int Span { get; set; } = 1;
        public double HorizontalItemSpacing { get; set; }
        public double VerticalItemSpacing { get; set; }
    }

    public class ItemsViewScrolledEventArgs : EventArgs
    {
        public double VerticalDelta { get; set; }
        public double VerticalOffset { get; set; }
    }

    public class ScrollToRequestEventArgs : EventArgs { }

    /// <summary>Item views realise one view per item from ItemTemplate (or its selector); the device shows them.</summary>
    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).SourceChanged(o as IEnumerable, n as IEnumerable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).Realize());
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.Create(nameof(EmptyViewTemplate), typeof(DataTemplate), typeof(ItemsView), null);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);

        public IEnumerable? ItemsSource { get => (IEnumerable?)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate? ItemTemplate { get => (DataTemplate?)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object? EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
        public DataTemplate? EmptyViewTemplate { get => (DataTemplate?)GetValue(EmptyViewTemplateProperty); set => SetValue(EmptyViewTemplateProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty)!; set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty)!; set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public event EventHandler<ItemsViewScrolledEventArgs>? Scrolled;
        public event EventHandler<ScrollToRequestEventArgs>? ScrollToRequested;

        readonly List<(object? item, View view)> _realized = new();
        View? _emptyView;
        internal IReadOnlyList<(object? item, View view)> Realized => _realized;

        void SourceChanged(IEnumerable? old, IEnumerable? now)
        {
            if (old is INotifyCollectionChanged oc) oc.CollectionChanged -= OnCollectionChanged;
            if (now is INotifyCollectionChanged nc) nc.CollectionChanged += OnCollectionChanged;
            Realize();
        }

        void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (MainThread.IsMainThread) Realize(); else MainThread.BeginInvokeOnMainThread(Realize);
        }

        protected internal virtual void Realize()
        {
            foreach (var (_, v) in _realized) RemoveLogicalChild(v);
            _realized.Clear();
            if (_emptyView != null) { RemoveLogicalChild(_emptyView); _emptyView = null; }
            if (ItemsSource != null)
                foreach (var (item, header) in Entries())
                {
                    var template = header ? ((GroupableItemsView)this).GroupHeaderTemplate : ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, this) : ItemTemplate;
                    var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    _realized.Add((item, view));
                    view.BindingContext = item;
                    AddLogicalChild(view);
                }
            if (_realized.Count == 0 && (EmptyView != null || EmptyViewTemplate != null))
            {
                _emptyView = EmptyView as View ?? EmptyViewTemplate?.CreateContent() as View ?? new Label { Text = EmptyView?.ToString() };
                AddLogicalChild(_emptyView);
            }
            OnRealized();
        }

        internal virtual void OnRealized() { }

        /// <summary>The items in order; grouped, each group's header (when templated) then its items.</summary>
        IEnumerable<(object? item, bool header)> Entries()
        {
            foreach (var item in ItemsSource!)
            {
                if (this is GroupableItemsView { IsGrouped: true } g && item is IEnumerable group)
                {
                    if (g.GroupHeaderTemplate != null) yield return (item, true);
                    foreach (var child in group) yield return (child, false);
                }
                else yield return (item, false);
            }
        }

        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
            => ScrollToRequested?.Invoke(this, new ScrollToRequestEventArgs());
        public void ScrollTo(object item, object? group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
            => ScrollToRequested?.Invoke(this, new ScrollToRequestEventArgs());
    }

    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => { var s = (StructuredItemsView)b; if (o is Element oe) s.RemoveLogicalChild(oe); if (n is Element ne) s.AddLogicalChild(ne); });
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => { var s = (StructuredItemsView)b; if (o is Element oe) s.RemoveLogicalChild(oe); if (n is Element ne) s.AddLogicalChild(ne); });
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);
        public static readonly BindableProperty ItemSizingStrategyProperty = BindableProperty.Create(nameof(ItemSizingStrategy), typeof(ItemSizingStrategy), typeof(StructuredItemsView), ItemSizingStrategy.MeasureAllItems);
        public object? Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object? Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
        public DataTemplate? HeaderTemplate { get => (DataTemplate?)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate? FooterTemplate { get => (DataTemplate?)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty)!; set => SetValue(ItemsLayoutProperty, value); }
        public ItemSizingStrategy ItemSizingStrategy { get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty)!; set => SetValue(ItemSizingStrategyProperty, value); }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).SelectionChangedCore(o, n));
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay,
            defaultValueCreator: b => new List<object>());
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty)!; set => SetValue(SelectionModeProperty, value); }
        public object? SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList<object> SelectedItems { get => (IList<object>)GetValue(SelectedItemsProperty)!; set => SetValue(SelectedItemsProperty, value); }
        public ICommand? SelectionChangedCommand { get => (ICommand?)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
        public object? SelectionChangedCommandParameter { get => GetValue(SelectionChangedCommandParameterProperty); set => SetValue(SelectionChangedCommandParameterProperty, value); }
        public event EventHandler<SelectionChangedEventArgs>? SelectionChanged;

        void SelectionChangedCore(object? old, object? now)
        {
            var prev = old == null ? Array.Empty<object>() : new[] { old };
            var cur = now == null ? Array.Empty<object>() : new[] { now };
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(prev, cur));
            if (SelectionChangedCommand?.CanExecute(SelectionChangedCommandParameter) ?? false) SelectionChangedCommand.Execute(SelectionChangedCommandParameter);
        }

        /// <summary>A tap on an item, as the platform view reports it.</summary>
        internal void SelectByTap(object? item)
        {
            if (SelectionMode == SelectionMode.None) return;
            if (SelectionMode == SelectionMode.Multiple)
            {
                var prev = SelectedItems.ToList();
                if (item != null && !SelectedItems.Remove(item)) SelectedItems.Add(item);
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(prev, SelectedItems.ToList()));
                if (SelectionChangedCommand?.CanExecute(SelectionChangedCommandParameter) ?? false) SelectionChangedCommand.Execute(SelectionChangedCommandParameter);
            }
            else SelectedItem = item;
        }
    }

    public class GroupableItemsView : SelectableItemsView
    {
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(GroupableItemsView), false,
            propertyChanged: (b, o, n) => ((GroupableItemsView)b).Realize());
        public bool IsGrouped { get => (bool)GetValue(IsGroupedProperty)!; set => SetValue(IsGroupedProperty, value); }
        public DataTemplate? GroupHeaderTemplate { get; set; }
    }

    public class CollectionView : GroupableItemsView { }

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int previousPosition, int currentPosition) { PreviousPosition = previousPosition; CurrentPosition = currentPosition; }
        public int PreviousPosition { get; }
        public int CurrentPosition { get; }
    }

    public class CurrentItemChangedEventArgs : EventArgs
    {
        public CurrentItemChangedEventArgs(object? previousItem, object? currentItem) { PreviousItem = previousItem; CurrentItem = currentItem; }
        public object? PreviousItem { get; }
        public object? CurrentItem { get; }
    }

    /// <summary>Shows one item at a time: the item at Position.</summary>
    public class CarouselView : ItemsView
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).PositionChangedCore((int)o, (int)n));
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).CurrentItemChangedCore(o, n));
        public static readonly BindableProperty PositionChangedCommandProperty = BindableProperty.Create(nameof(PositionChangedCommand), typeof(ICommand), typeof(CarouselView), null);
        public static readonly BindableProperty PositionChangedCommandParameterProperty = BindableProperty.Create(nameof(PositionChangedCommandParameter), typeof(object), typeof(CarouselView), null);
        public static readonly BindableProperty CurrentItemChangedCommandProperty = BindableProperty.Create(nameof(CurrentItemChangedCommand), typeof(ICommand), typeof(CarouselView), null);
        public static readonly BindableProperty IsScrollAnimatedProperty = BindableProperty.Create(nameof(IsScrollAnimated), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty IsBounceEnabledProperty = BindableProperty.Create(nameof(IsBounceEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty LoopProperty = BindableProperty.Create(nameof(Loop), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(CarouselView), LinearItemsLayout.CarouselDefault);
        public int Position { get => (int)GetValue(PositionProperty)!; set => SetValue(PositionProperty, value); }
        public object? CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public ICommand? PositionChangedCommand { get => (ICommand?)GetValue(PositionChangedCommandProperty); set => SetValue(PositionChangedCommandProperty, value); }
        public object? PositionChangedCommandParameter { get => GetValue(PositionChangedCommandParameterProperty); set => SetValue(PositionChangedCommandParameterProperty, value); }
        public ICommand? CurrentItemChangedCommand { get => (ICommand?)GetValue(CurrentItemChangedCommandProperty); set => SetValue(CurrentItemChangedCommandProperty, value); }
        public bool IsScrollAnimated { get => (bool)GetValue(IsScrollAnimatedProperty)!; set => SetValue(IsScrollAnimatedProperty, value); }
        public bool IsSwipeEnabled { get => (bool)GetValue(IsSwipeEnabledProperty)!; set => SetValue(IsSwipeEnabledProperty, value); }
        public bool IsBounceEnabled { get => (bool)GetValue(IsBounceEnabledProperty)!; set => SetValue(IsBounceEnabledProperty, value); }
        public bool Loop { get => (bool)GetValue(LoopProperty)!; set => SetValue(LoopProperty, value); }
        public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty)!; set => SetValue(ItemsLayoutProperty, value); }
        public event EventHandler<PositionChangedEventArgs>? PositionChanged;
        public event EventHandler<CurrentItemChangedEventArgs>? CurrentItemChanged;

        internal View? CurrentView => Position >= 0 && Position < Realized.Count ? Realized[Position].view : null;

        internal override void OnRealized()
        {
            if (Realized.Count > 0 && (Position >= Realized.Count || Position < 0)) Position = 0;
            else if (Realized.Count > 0 && !Equals(CurrentItem, Realized[Position].item)) CurrentItem = Realized[Position].item;
        }

        void PositionChangedCore(int old, int now)
        {
            if (now >= 0 && now < Realized.Count && !Equals(CurrentItem, Realized[now].item)) CurrentItem = Realized[now].item;
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(old, now));
            if (PositionChangedCommand?.CanExecute(PositionChangedCommandParameter) ?? false) PositionChangedCommand.Execute(PositionChangedCommandParameter);
        }

        void CurrentItemChangedCore(object? old, object? now)
        {
            var i = Realized.Select(r => r.item).ToList().IndexOf(now);
            if (i >= 0 && i != Position) Position = i;
            CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs(old, now));
            if (CurrentItemChangedCommand?.CanExecute(now) ?? false) CurrentItemChangedCommand.Execute(now);
        }
    }

    public class IndicatorView : View
    {
        public int Position { get; set; }
    }
}

namespace Microsoft.Maui.Controls
{
    /// <summary>A value per platform; the app runs as on Android.</summary>
    [ContentProperty(nameof(Platforms))]
    public class OnPlatform<T>
    {
        public IList<On> Platforms { get; } = new List<On>();
        public T Default { get; set; } = default!;
        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var on = onPlatform.Platforms.FirstOrDefault(p => p.Platform?.Contains("Android") == true);
            return on == null ? onPlatform.Default : (T)TypeConversion.ConvertTo(on.Value, typeof(T))!;
        }
    }

    public class On
    {
        public IList<string>? Platform { get; set; }
        public object? Value { get; set; }
    }
}
