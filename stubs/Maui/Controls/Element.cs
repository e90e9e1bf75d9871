// Stands in for Microsoft.Maui.Controls' element tree: Element (parent, logical children, name scopes,
// resources, dynamic resources), ResourceDictionary, Style/Setter, triggers, behaviors and visual states.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls.Internals
{
    public interface INameScope
    {
        object? FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> _names = new();
        internal INameScope? Outer { get; set; }
        public static readonly BindableProperty NameScopeProperty =
            BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);
        public object? FindByName(string name) => _names.TryGetValue(name, out var o) ? o : Outer?.FindByName(name);
        public void RegisterName(string name, object scopedElement)
        {
            if (_names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            _names[name] = scopedElement;
        }
        public static INameScope? GetNameScope(BindableObject bindable) => (INameScope?)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope? value) => bindable.SetValue(NameScopeProperty, value);
    }

    /// <summary>A dynamic resource reference a setter holds in code (Value = new DynamicResource("Key")).</summary>
    public class DynamicResource
    {
        public DynamicResource(string key) { Key = key; }
        public string Key { get; }
    }
}

namespace Microsoft.Maui.Controls
{
    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) { Element = element; }
        public Element Element { get; }
    }

    public interface IResourcesProvider { ResourceDictionary Resources { get; set; } bool IsResourcesCreated { get; } }

    public class Element : BindableObject, IElement
    {
        Element? _parent;
        readonly List<Element> _logicalChildren = new();

        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);

        public string? AutomationId { get => (string?)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
        public string? StyleId { get; set; }
        public Guid Id { get; } = Guid.NewGuid();
        public IElementHandler? Handler { get; set; }

        public event EventHandler<ElementEventArgs>? ChildAdded;
        public event EventHandler<ElementEventArgs>? ChildRemoved;
        public event EventHandler<ElementEventArgs>? DescendantAdded;
        public event EventHandler<ElementEventArgs>? DescendantRemoved;
        public event EventHandler? ParentChanged;

        public Element? Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                OnParentChanging(new ParentChangingEventArgs(_parent, value));
                _parent = value;
                OnParentSetCore();
                OnParentSet();
                ParentChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged(nameof(Parent));
            }
        }

        internal override BindableObject? BindingParent => _parent;

        public IReadOnlyList<Element> LogicalChildren => _logicalChildren;

        protected virtual void OnParentChanging(ParentChangingEventArgs args) { }
        protected virtual void OnParentSet() { }
        protected virtual void OnChildAdded(Element child) { ChildAdded?.Invoke(this, new ElementEventArgs(child)); }
        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex) { ChildRemoved?.Invoke(this, new ElementEventArgs(child)); }

        void OnParentSetCore()
        {
            if (_parent != null) SetInheritedBindingContext(_parent.BindingContext);
            ApplyBindings(contextOnly: false);
            foreach (var e in Descendants(true))
            {
                e.ApplyDynamicResources();
                if (e != this) e.ApplyRelativeBindings();
                (e as VisualElement)?.ApplyImplicitStyle();
            }
        }

        internal IEnumerable<Element> Descendants(bool self)
        {
            if (self) yield return this;
            foreach (var c in _logicalChildren.ToArray())
                foreach (var d in c.Descendants(true)) yield return d;
        }

        public void AddLogicalChild(Element element)
        {
            if (element == null || _logicalChildren.Contains(element)) return;
            _logicalChildren.Add(element);
            element.Parent = this;
            OnChildAdded(element);
            for (var p = this; p != null; p = p._parent) p.DescendantAdded?.Invoke(p, new ElementEventArgs(element));
        }

        public void RemoveLogicalChild(Element element)
        {
            int i = _logicalChildren.IndexOf(element);
            if (i < 0) return;
            _logicalChildren.RemoveAt(i);
            if (element._parent == this) element.Parent = null;
            OnChildRemoved(element, i);
            for (var p = this; p != null; p = p._parent) p.DescendantRemoved?.Invoke(p, new ElementEventArgs(element));
        }

        internal void InsertLogicalChild(int index, Element element)
        {
            if (_logicalChildren.Contains(element)) return;
            _logicalChildren.Insert(Math.Min(index, _logicalChildren.Count), element);
            element.Parent = this;
            OnChildAdded(element);
        }

        internal override void PropagateBindingContext()
        {
            foreach (var c in _logicalChildren.ToArray()) c.SetInheritedBindingContext(BindingContext);
        }

        public object? FindByName(string name)
        {
            for (Element? e = this; e != null; e = e._parent)
                if (NameScope.GetNameScope(e) is { } scope && scope.FindByName(name) is { } found) return found;
            return null;
        }
    }

    public class ParentChangingEventArgs : EventArgs
    {
        public ParentChangingEventArgs(Element? oldParent, Element? newParent) { OldParent = oldParent; NewParent = newParent; }
        public Element? OldParent { get; }
        public Element? NewParent { get; }
    }

    public abstract class GestureElement : Element { }

    /// <summary>Resource lookup: an element's dictionaries up its parents, then the application's.</summary>
    internal static class ResourceLookup
    {
        public static bool TryFind(BindableObject? start, string key, out object? value)
        {
            for (var b = start; b != null; b = b.BindingParent)
                if (b is IResourcesProvider { IsResourcesCreated: true } rp && rp.Resources.TryGetValue(key, out value)) return true;
            if (Application.Current is { } app && app.Resources.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }
    }

    public class ResourceDictionary : IDictionary<string, object>, IEnumerable
    {
        readonly Dictionary<string, object> _inner = new();
        readonly ObservableCollection<ResourceDictionary> _merged = new();
        public ResourceDictionary() { _merged.CollectionChanged += (s, e) => DynamicResources.Refresh(); }

        public ICollection<ResourceDictionary> MergedDictionaries => _merged;
        public Uri? Source { get; set; }

        public object this[string key]
        {
            get
            {
                if (TryGetValue(key, out var v)) return v!;
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }
            set { _inner[key] = value; DynamicResources.Refresh(); }
        }

        public void Add(string key, object value) { _inner.Add(key, value); DynamicResources.Refresh(); }
        public void Add(Style style)
        {
            if (string.IsNullOrEmpty(style.Class)) _inner[style.TargetType.FullName!] = style;
            else _inner[Style.StyleClassPrefix + style.Class] = style;
            DynamicResources.Refresh();
        }
        public void Add(ResourceDictionary mergedResourceDictionary) => _merged.Add(mergedResourceDictionary);

        public bool TryGetValue(string key, out object value)
        {
            if (_inner.TryGetValue(key, out value!)) return true;
            for (int i = _merged.Count - 1; i >= 0; i--)
                if (_merged[i].TryGetValue(key, out value)) return true;
            value = null!;
            return false;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key) => _inner.Remove(key);
        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        public int Count => _inner.Count;
        public bool IsReadOnly => false;
        public void Clear() => _inner.Clear();
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => _inner.Contains(item);
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => _inner.Remove(item.Key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; } = null!;
        public object? Value { get; set; }
        public string? TargetName { get; set; }

        internal BindableObject? TargetOf(BindableObject b) => TargetName == null ? b : (b as Element)?.FindByName(TargetName) as BindableObject;

        internal void Apply(BindableObject b, SetFlags flags)
        {
            var t = TargetOf(b);
            if (t == null) return;
            if (Value is DynamicResourceValue dr) { t.SetDynamicResource(Property, dr.Key); return; }
            if (Value is Internals.DynamicResource d) { t.SetDynamicResource(Property, d.Key); return; }
            if (Value is BindingBase binding) { t.SetBinding(Property, binding); return; }
            if (Value is VisualStateGroupList groups) { t.SetValueCore(Property, groups.CloneFor(), flags); return; }
            t.SetValueCore(Property, Value, flags);
        }
    }

    /// <summary>A {DynamicResource} held by a setter until it is applied.</summary>
    internal sealed record DynamicResourceValue(string Key);

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        internal const string StyleClassPrefix = "Microsoft.Maui.Controls.StyleClass.";
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
        public IList<Behavior> Behaviors { get; } = new List<Behavior>();
        public Style? BasedOn { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public string? Class { get; set; }

        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            foreach (var s in Setters) s.Apply(target, SetFlags.FromStyle);
            if (target is VisualElement ve)
            {
                foreach (var t in Triggers) t.AttachTo(ve);
                foreach (var b in Behaviors) b.AttachTo(ve);
            }
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var (p, s) in target.Slots.ToArray())
                if (s.FromStyle && s.IsSet && AllSetters().Any(x => x.Property == p)) target.ClearValue(p);
            if (target is VisualElement ve) foreach (var t in Triggers) t.DetachFrom(ve);
        }

        IEnumerable<Setter> AllSetters() => (BasedOn?.AllSetters() ?? Enumerable.Empty<Setter>()).Concat(Setters);
    }

    public abstract class TriggerBase : BindableObject
    {
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerAction> EnterActions { get; } = new List<TriggerAction>();
        public IList<TriggerAction> ExitActions { get; } = new List<TriggerAction>();
        public Type TargetType { get; }
        protected TriggerBase(Type targetType) { TargetType = targetType; }

        readonly Dictionary<BindableObject, (BindableProperty watch, Dictionary<(BindableObject, BindableProperty), object?> saved, bool active)> _attached = new();
        static int _counter;

        internal abstract BindingBase WatchedBinding(BindableObject target);
        internal abstract object? ExpectedValue { get; }

        internal void AttachTo(BindableObject target)
        {
            if (_attached.ContainsKey(target)) return;
            var watch = BindableProperty.Create("__trigger" + Interlocked.Increment(ref _counter), typeof(object), typeof(TriggerBase), null,
                propertyChanged: (b, o, n) => Evaluate(b, n));
            _attached[target] = (watch, new(), false);
            target.SetBinding(watch, WatchedBinding(target));
            Evaluate(target, target.GetValue(watch));
        }

        internal void DetachFrom(BindableObject target)
        {
            if (!_attached.TryGetValue(target, out var a)) return;
            if (a.active) Exit(target);
            target.RemoveBinding(a.watch);
            _attached.Remove(target);
        }

        void Evaluate(BindableObject target, object? value)
        {
            if (!_attached.TryGetValue(target, out var a)) return;
            bool match = Matches(value, ExpectedValue);
            if (match == a.active) return;
            if (match)
            {
                _attached[target] = (a.watch, a.saved, true);
                foreach (var s in Setters)
                {
                    var t = s.TargetOf(target);
                    if (t == null) continue;
                    a.saved[(t, s.Property)] = t.GetValue(s.Property);
                    s.Apply(target, SetFlags.FromTrigger);
                }
                foreach (var act in EnterActions) act.DoInvoke(target);
            }
            else Exit(target);
        }

        void Exit(BindableObject target)
        {
            var a = _attached[target];
            _attached[target] = (a.watch, new(), false);
            foreach (var ((t, p), old) in a.saved)
            {
                var slot = t.GetSlot(p);
                if (slot?.Binding != null) slot.Binding.Apply();
                else t.SetValueCore(p, old, SetFlags.FromTrigger);
            }
            foreach (var act in ExitActions) act.DoInvoke(target);
        }

        static bool Matches(object? value, object? expected)
        {
            if (Equals(value, expected)) return true;
            if (value == null || expected == null) return false;
            var conv = TypeConversion.ConvertTo(expected, value.GetType());
            return Equals(value, conv) || string.Equals(value.ToString(), expected.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class DataTrigger : TriggerBase
    {
        public DataTrigger([System.ComponentModel.TypeConverter(typeof(TypeTypeConverter))] Type targetType) : base(targetType) { }
        public BindingBase Binding { get; set; } = null!;
        public object? Value { get; set; }
        internal override BindingBase WatchedBinding(BindableObject target) => Binding;
        internal override object? ExpectedValue => Value;
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Trigger : TriggerBase
    {
        public Trigger([System.ComponentModel.TypeConverter(typeof(TypeTypeConverter))] Type targetType) : base(targetType) { }
        public BindableProperty Property { get; set; } = null!;
        public object? Value { get; set; }
        internal override BindingBase WatchedBinding(BindableObject target) => new Binding(Property.PropertyName, BindingMode.OneWay, source: target);
        internal override object? ExpectedValue => Value;
    }

    /// <summary>Marker for XAML type names given as strings (TargetType="Label").</summary>
    public sealed class TypeTypeConverter : System.ComponentModel.TypeConverter { }

    public abstract class TriggerAction
    {
        protected TriggerAction(Type associatedType) { AssociatedType = associatedType; }
        public Type AssociatedType { get; }
        protected abstract void Invoke(object sender);
        internal void DoInvoke(object sender) => Invoke(sender);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : BindableObject
    {
        protected TriggerAction() : base(typeof(T)) { }
        protected override void Invoke(object sender) => Invoke((T)sender);
        protected abstract void Invoke(T sender);
    }

    public abstract class Behavior : BindableObject
    {
        protected Behavior() : this(typeof(BindableObject)) { }
        internal Behavior(Type associatedType) { AssociatedType = associatedType; }
        protected Type AssociatedType { get; }
        internal void AttachTo(BindableObject bindable) => OnAttachedTo(bindable);
        internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);
        protected virtual void OnAttachedTo(BindableObject bindable) { }
        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected override void OnAttachedTo(BindableObject bindable) { base.OnAttachedTo(bindable); OnAttachedTo((T)bindable); }
        protected virtual void OnAttachedTo(T bindable) { }
        protected override void OnDetachingFrom(BindableObject bindable) { OnDetachingFrom((T)bindable); base.OnDetachingFrom(bindable); }
        protected virtual void OnDetachingFrom(T bindable) { }
    }

    /// <summary>Behaviors on the platform view: there is no platform view here, so they are attached but never connected.</summary>
    public abstract class PlatformBehavior<TView, TPlatformView> : Behavior<TView> where TView : Element
    {
        protected virtual void OnAttachedTo(TView bindable, TPlatformView platformView) { }
        protected virtual void OnDetachedFrom(TView bindable, TPlatformView platformView) { }
    }

    /// <summary>Collection that runs an action when items come and go (children, triggers, behaviors, gestures).</summary>
    public class ObservingCollection<T> : ObservableCollection<T>
    {
        readonly Action<T>? _added;
        readonly Action<T>? _removed;
        internal ObservingCollection(Action<T>? added, Action<T>? removed) { _added = added; _removed = removed; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); _added?.Invoke(item); }
        protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); _removed?.Invoke(item); }
        protected override void SetItem(int index, T item) { var old = this[index]; base.SetItem(index, item); _removed?.Invoke(old); _added?.Invoke(item); }
        protected override void ClearItems() { var items = this.ToList(); base.ClearItems(); foreach (var i in items) _removed?.Invoke(i); }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class VisualState
    {
        public string? Name { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public Type? TargetType { get; set; }
    }

    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        public string? Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
        public VisualState? CurrentState { get; internal set; }
    }

    public class VisualStateGroupList : List<VisualStateGroup>
    {
        /// <summary>Each element a style reaches gets its own groups (each keeps its own current state).</summary>
        internal VisualStateGroupList CloneFor()
        {
            var copy = new VisualStateGroupList();
            foreach (var g in this)
            {
                var cg = new VisualStateGroup { Name = g.Name };
                foreach (var st in g.States) cg.States.Add(st);
                copy.Add(cg);
            }
            return copy;
        }
    }

    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty =
            BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), null,
                defaultValueCreator: b => new VisualStateGroupList());

        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) => (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty)!;

        public static bool GoToState(VisualElement visualElement, string name)
        {
            foreach (var group in GetVisualStateGroups(visualElement))
            {
                var state = group.States.FirstOrDefault(s => s.Name == name);
                if (state == null) continue;
                if (group.CurrentState == state) return true;
                if (group.CurrentState != null)
                    foreach (var s in group.CurrentState.Setters)
                        s.TargetOf(visualElement)?.ClearValue(s.Property);
                group.CurrentState = state;
                foreach (var s in state.Setters) s.Apply(visualElement, SetFlags.FromTrigger);
                return true;
            }
            return false;
        }

        public static class CommonStates
        {
            public const string Normal = "Normal";
            public const string Disabled = "Disabled";
            public const string Focused = "Focused";
            public const string Selected = "Selected";
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
