// Stands in for Microsoft.Maui.Controls' property system: BindableObject, BindableProperty and the binding
// engine (Binding, MultiBinding, RelativeSource, converters), written from the app's calls.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Controls
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
    public delegate object CoerceValueDelegate(BindableObject bindable, object value);
    public delegate object CreateDefaultValueDelegate(BindableObject bindable);

    public sealed class BindableProperty
    {
        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object? DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; internal set; }
        internal bool IsAttached { get; init; }
        internal ValidateValueDelegate? ValidateValue { get; init; }
        internal BindingPropertyChangedDelegate? Changed { get; init; }
        internal BindingPropertyChangingDelegate? Changing { get; init; }
        internal CoerceValueDelegate? Coerce { get; init; }
        internal CreateDefaultValueDelegate? DefaultCreator { get; init; }

        BindableProperty(string name, Type returnType, Type declaringType, object? defaultValue, BindingMode mode)
        {
            PropertyName = name; ReturnType = returnType; DeclaringType = declaringType;
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            DefaultValue = defaultValue;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object? defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate? validateValue = null,
            BindingPropertyChangedDelegate? propertyChanged = null, BindingPropertyChangingDelegate? propertyChanging = null,
            CoerceValueDelegate? coerceValue = null, CreateDefaultValueDelegate? defaultValueCreator = null)
            => new(propertyName, returnType, declaringType, defaultValue, defaultBindingMode)
            { ValidateValue = validateValue, Changed = propertyChanged, Changing = propertyChanging, Coerce = coerceValue, DefaultCreator = defaultValueCreator };

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object? defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate? validateValue = null,
            BindingPropertyChangedDelegate? propertyChanged = null, BindingPropertyChangingDelegate? propertyChanging = null,
            CoerceValueDelegate? coerceValue = null, CreateDefaultValueDelegate? defaultValueCreator = null)
            => new(propertyName, returnType, declaringType, defaultValue, defaultBindingMode)
            { IsAttached = true, ValidateValue = validateValue, Changed = propertyChanged, Changing = propertyChanging, Coerce = coerceValue, DefaultCreator = defaultValueCreator };

        public override string ToString() => PropertyName;
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty p) { BindableProperty = p; }
        public BindableProperty BindableProperty { get; }
    }

    [Flags]
    internal enum SetFlags { None = 0, FromBinding = 1, FromStyle = 2, FromTrigger = 4, FromDynamic = 8, Inherited = 16, KeepBindings = 32 }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        internal sealed class Slot
        {
            public object? Value;
            public bool IsSet, FromStyle, Inherited;
            public BindingExpressionBase? Binding;
            public string? DynamicKey;
        }

        readonly Dictionary<BindableProperty, Slot> _slots = new();

        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
                propertyChanged: (b, o, n) => b.BindingContextChangedCore());

        public event PropertyChangedEventHandler? PropertyChanged;
        public event EventHandler? BindingContextChanged;

        public object? BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public IDispatcher Dispatcher => Microsoft.Maui.Dispatching.Dispatcher.GetForCurrentThread() ?? Microsoft.Maui.Dispatching.Dispatcher.Main;

        internal Slot? GetSlot(BindableProperty p) => _slots.TryGetValue(p, out var s) ? s : null;
        Slot SlotOf(BindableProperty p)
        {
            if (!_slots.TryGetValue(p, out var s)) _slots[p] = s = new Slot();
            return s;
        }
        internal IEnumerable<KeyValuePair<BindableProperty, Slot>> Slots => _slots;

        public object? GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var s = GetSlot(property);
            if (s != null && s.IsSet) return s.Value;
            if (property.DefaultCreator != null)
            {
                s = SlotOf(property);
                s.Value = property.DefaultCreator(this);
                s.IsSet = true; s.FromStyle = true; // created default: a style or a local value may still replace it
                return s.Value;
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object? value)
        {
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetValueCore(property, value, SetFlags.None);
        }

        public void ClearValue(BindableProperty property)
        {
            var s = GetSlot(property);
            if (s == null) return;
            var old = GetValue(property);
            s.IsSet = false; s.Value = null; s.FromStyle = false; s.Inherited = false;
            s.Binding?.Unapply(); s.Binding = null; s.DynamicKey = null;
            var now = GetValue(property);
            if (!Equals(old, now)) Changed(property, old, now);
        }

        internal void SetValueCore(BindableProperty property, object? value, SetFlags flags)
        {
            var s = SlotOf(property);
            bool fromStyle = (flags & SetFlags.FromStyle) != 0;
            if (fromStyle && s.IsSet && !s.FromStyle && !s.Inherited) return; // a local value wins over a style
            if ((flags & (SetFlags.FromBinding | SetFlags.FromStyle | SetFlags.FromTrigger | SetFlags.FromDynamic | SetFlags.Inherited | SetFlags.KeepBindings)) == 0)
            {
                if (s.Binding != null && s.Binding.Mode is BindingMode.OneWay or BindingMode.OneTime)
                { s.Binding.Unapply(); s.Binding = null; }
                if (s.DynamicKey != null) { s.DynamicKey = null; DynamicResources.Unregister(this); }
            }
            value = TypeConversion.ConvertTo(value, property.ReturnType);
            if (property.Coerce != null) value = property.Coerce(this, value!);
            if (property.ValidateValue != null && !property.ValidateValue(this, value!))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            var old = GetValue(property);
            bool same = s.IsSet && Equals(old, value);
            s.Value = value; s.IsSet = true;
            s.FromStyle = fromStyle;
            s.Inherited = (flags & SetFlags.Inherited) != 0;
            if (same) return;
            property.Changing?.Invoke(this, old!, value!);
            // as in MAUI, a two-way binding's source takes the value before the change is announced
            if ((flags & SetFlags.FromBinding) == 0 && s.Binding is { Mode: BindingMode.TwoWay or BindingMode.OneWayToSource } b)
                b.UpdateSource(value);
            Changed(property, old, value);
        }

        void Changed(BindableProperty property, object? old, object? value)
        {
            OnPropertyChanged(property.PropertyName);
            property.Changed?.Invoke(this, old!, value!);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            var s = SlotOf(targetProperty);
            s.Binding?.Unapply();
            var mode = binding.Mode == BindingMode.Default ? targetProperty.DefaultBindingMode : binding.Mode;
            s.Binding = binding.CreateExpression(this, targetProperty, mode);
            s.Binding.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            var s = GetSlot(property);
            if (s?.Binding == null) return;
            s.Binding.Unapply(); s.Binding = null;
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            var s = SlotOf(property);
            s.DynamicKey = key;
            DynamicResources.Register(this);
            ApplyDynamicResource(property, key);
        }

        internal void ApplyDynamicResources()
        {
            foreach (var (p, s) in _slots.ToArray())
                if (s.DynamicKey != null) ApplyDynamicResource(p, s.DynamicKey);
        }

        void ApplyDynamicResource(BindableProperty p, string key)
        {
            if (ResourceLookup.TryFind(this, key, out var v)) SetValueCore(p, v, SetFlags.FromDynamic);
        }

        /// <summary>Re-evaluates every binding that reads the binding context or walks the element tree.</summary>
        internal void ApplyBindings(bool contextOnly)
        {
            foreach (var (p, s) in _slots.ToArray())
                if (s.Binding != null && (!contextOnly || s.Binding.UsesContext) && p != BindingContextProperty) s.Binding.Apply();
        }

        /// <summary>Re-evaluates the bindings that look up the element tree (RelativeSource), after the tree changed.</summary>
        internal void ApplyRelativeBindings()
        {
            foreach (var (p, s) in _slots.ToArray())
                if (s.Binding?.Binding is Binding { Source: RelativeBindingSource } && p != BindingContextProperty) s.Binding.Apply();
        }

        internal void SetInheritedBindingContext(object? context)
        {
            var s = GetSlot(BindingContextProperty);
            if (s != null && s.IsSet && !s.Inherited) { s.Binding?.Apply(); return; }
            SetValueCore(BindingContextProperty, context, SetFlags.Inherited);
        }

        void BindingContextChangedCore()
        {
            ApplyBindings(contextOnly: true);
            PropagateBindingContext();
            OnBindingContextChanged();
        }

        internal virtual void PropagateBindingContext() { }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public static void SetInheritedBindingContext(BindableObject bindable, object? value) => bindable.SetInheritedBindingContext(value);

        internal virtual BindableObject? BindingParent => null;
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter? converter = null, string? stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));

        /// <summary>The typed form (MAUI's source generator turns the getter into a binding): the getter's member chain becomes the path.</summary>
        public static void SetBinding<TSource, TProperty>(this BindableObject self, BindableProperty targetProperty,
            System.Linq.Expressions.Expression<Func<TSource, TProperty>> getter, BindingMode mode = BindingMode.Default,
            IValueConverter? converter = null, object? converterParameter = null, string? stringFormat = null, object? source = null)
        {
            var parts = new List<string>();
            var e = getter.Body;
            while (true)
            {
                if (e is System.Linq.Expressions.UnaryExpression u) e = u.Operand;
                else if (e is System.Linq.Expressions.MemberExpression m) { parts.Insert(0, m.Member.Name); e = m.Expression; }
                else break;
            }
            self.SetBinding(targetProperty, new Binding(parts.Count == 0 ? "." : string.Join(".", parts), mode, converter, converterParameter, stringFormat, source));
        }
    }

    public interface IValueConverter
    {
        object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);
        object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object? Convert(object[] values, Type targetType, object? parameter, CultureInfo culture);
        object[]? ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public static readonly object DoNothing = new();
        public BindingMode Mode { get; set; }
        public string? StringFormat { get; set; }
        public object? FallbackValue { get; set; }
        public object? TargetNullValue { get; set; }
        internal abstract BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property, BindingMode mode);

        internal object? Format(object? value)
        {
            if (value == null && TargetNullValue != null) return TargetNullValue;
            if (StringFormat != null && value != null) return string.Format(CultureInfo.CurrentCulture, StringFormat, value);
            return value;
        }
    }

    public enum RelativeBindingSourceMode { TemplatedParent, Self, FindAncestor, FindAncestorBindingContext }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type? ancestorType = null, int ancestorLevel = 1)
        { Mode = mode; AncestorType = ancestorType; AncestorLevel = ancestorLevel; }
        public RelativeBindingSourceMode Mode { get; }
        public Type? AncestorType { get; }
        public int AncestorLevel { get; }
        public static RelativeBindingSource Self { get; } = new(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new(RelativeBindingSourceMode.TemplatedParent);

        internal object? Resolve(BindableObject target)
        {
            switch (Mode)
            {
                case RelativeBindingSourceMode.Self: return target;
                case RelativeBindingSourceMode.TemplatedParent:
                    for (var e = target.BindingParent; e != null; e = e.BindingParent)
                        if (e is TemplatedView or ContentView or TemplatedPage) return e;
                    return null;
                default:
                    int level = AncestorLevel;
                    for (var e = target.BindingParent; e != null; e = e.BindingParent)
                    {
                        if (Mode == RelativeBindingSourceMode.FindAncestor && AncestorType!.IsInstanceOfType(e) && --level == 0) return e;
                        if (Mode == RelativeBindingSourceMode.FindAncestorBindingContext && e.BindingContext != null
                            && AncestorType!.IsInstanceOfType(e.BindingContext) && --level == 0) return e.BindingContext;
                    }
                    return null;
            }
        }
    }

    public sealed class Binding : BindingBase
    {
        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter? converter = null, object? converterParameter = null,
            string? stringFormat = null, object? source = null)
        { Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source; }
        public string Path { get; set; } = ".";
        public IValueConverter? Converter { get; set; }
        public object? ConverterParameter { get; set; }
        public object? Source { get; set; }
        public string? UpdateSourceEventName { get; set; }
        internal override BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property, BindingMode mode)
            => new BindingExpression(this, target, property, mode);
    }

    [ContentProperty(nameof(Bindings))]
    public sealed class MultiBinding : BindingBase
    {
        public IList<BindingBase> Bindings { get; set; } = new List<BindingBase>();
        public IMultiValueConverter? Converter { get; set; }
        public object? ConverterParameter { get; set; }
        internal override BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property, BindingMode mode)
            => new MultiBindingExpression(this, target, property, mode);
    }

    internal abstract class BindingExpressionBase
    {
        protected readonly BindableObject Target;
        protected readonly BindableProperty Property;
        public BindingMode Mode { get; }
        public abstract BindingBase Binding { get; }
        public abstract bool UsesContext { get; }
        protected BindingExpressionBase(BindableObject target, BindableProperty property, BindingMode mode)
        { Target = target; Property = property; Mode = mode; }
        public abstract void Apply();
        public abstract void Unapply();
        public virtual void UpdateSource(object? value) { }
    }

    /// <summary>Watches a property path (A.B[0].C) from a root object and reports when any step changes.</summary>
    internal sealed class PathObserver
    {
        readonly string[] _parts;
        readonly Action _changed;
        readonly List<(INotifyPropertyChanged obj, PropertyChangedEventHandler h)> _subs = new();
        readonly bool _observe;
        object? _root;

        public PathObserver(string? path, Action changed, bool observe)
        {
            _parts = Parse(path);
            _changed = changed;
            _observe = observe;
        }

        static string[] Parse(string? path)
        {
            path = path?.Trim();
            if (string.IsNullOrEmpty(path) || path == ".") return Array.Empty<string>();
            var parts = new List<string>();
            foreach (var seg in path.Split('.'))
            {
                var s = seg.Trim();
                if (s.Length == 0) continue;
                int b = s.IndexOf('[');
                if (b < 0) { parts.Add(s); continue; }
                if (b > 0) parts.Add(s[..b]);
                while (b >= 0)
                {
                    int e = s.IndexOf(']', b);
                    parts.Add(s.Substring(b, e - b + 1));
                    b = s.IndexOf('[', e);
                }
            }
            return parts.ToArray();
        }

        public void Attach(object? root) { Detach(); _root = root; }
        public void Detach()
        {
            foreach (var (o, h) in _subs) o.PropertyChanged -= h;
            _subs.Clear();
        }

        /// <summary>Reads the value, (re)subscribing to each object on the way.</summary>
        public bool TryRead(out object? value)
        {
            Detach();
            value = _root;
            if (_root == null) return _parts.Length == 0 ? false : false;
            for (int i = 0; i < _parts.Length; i++)
            {
                if (value == null) return false;
                Subscribe(value, _parts[i]);
                if (!TryGetStep(value, _parts[i], out value)) return false;
            }
            return true;
        }

        void Subscribe(object obj, string part)
        {
            if (!_observe || obj is not INotifyPropertyChanged inpc) return;
            string name = part.StartsWith("[") ? "Item" : part;
            PropertyChangedEventHandler h = (s, e) =>
            {
                var n = e.PropertyName;
                if (string.IsNullOrEmpty(n) || n == name || (name == "Item" && n.StartsWith("Item"))) _changed();
            };
            inpc.PropertyChanged += h;
            _subs.Add((inpc, h));
        }

        internal static PropertyInfo? FindProperty(Type t, string name)
        {
            PropertyInfo? best = null;
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.Name == name && p.GetIndexParameters().Length == 0 && (best == null || best.DeclaringType!.IsAssignableFrom(p.DeclaringType)))
                    best = p;
            if (best == null && t.IsInterface)
                foreach (var i in t.GetInterfaces())
                    if ((best = FindProperty(i, name)) != null) break;
            return best;
        }

        static bool TryGetStep(object obj, string part, out object? value)
        {
            value = null;
            if (part.StartsWith("["))
            {
                var key = part[1..^1].Trim();
                if (obj is Array arr && int.TryParse(key, out int ai)) { if (ai >= arr.Length) return false; value = arr.GetValue(ai); return true; }
                foreach (var p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var ps = p.GetIndexParameters();
                    if (ps.Length != 1) continue;
                    object? k = ps[0].ParameterType == typeof(int) ? (int.TryParse(key, out int n) ? n : null)
                        : ps[0].ParameterType == typeof(string) || ps[0].ParameterType == typeof(object) ? key
                        : TypeConversion.ConvertTo(key, ps[0].ParameterType);
                    if (k == null) continue;
                    try { value = p.GetValue(obj, new[] { k }); return true; }
                    catch (TargetInvocationException) { return false; }
                }
                if (obj is IList list && int.TryParse(key, out int li)) { if (li >= list.Count) return false; value = list[li]; return true; }
                return false;
            }
            var prop = FindProperty(obj.GetType(), part);
            if (prop != null) { value = prop.GetValue(obj); return true; }
            var field = obj.GetType().GetField(part, BindingFlags.Public | BindingFlags.Instance);
            if (field != null) { value = field.GetValue(obj); return true; }
            return false;
        }

        public bool TryWrite(object? value)
        {
            if (_root == null || _parts.Length == 0) return false;
            object? obj = _root;
            for (int i = 0; i < _parts.Length - 1; i++)
                if (obj == null || !TryGetStep(obj, _parts[i], out obj)) return false;
            if (obj == null) return false;
            var last = _parts[^1];
            if (last.StartsWith("["))
            {
                var key = last[1..^1].Trim();
                if (obj is IList list && int.TryParse(key, out int li)) { list[li] = value; return true; }
                var ip = obj.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters().Length == 1 && p.CanWrite);
                if (ip == null) return false;
                var pt = ip.GetIndexParameters()[0].ParameterType;
                ip.SetValue(obj, TypeConversion.ConvertTo(value, ip.PropertyType), new[] { TypeConversion.ConvertTo(key, pt) });
                return true;
            }
            var prop = FindProperty(obj.GetType(), last);
            if (prop == null || !prop.CanWrite || prop.SetMethod?.IsPublic != true) return false;
            prop.SetValue(obj, TypeConversion.ConvertTo(value, prop.PropertyType));
            return true;
        }

        public Type? LeafType()
        {
            if (_root == null || _parts.Length == 0) return null;
            object? obj = _root;
            for (int i = 0; i < _parts.Length - 1; i++)
                if (obj == null || !TryGetStep(obj, _parts[i], out obj)) return null;
            return obj == null || _parts[^1].StartsWith("[") ? null : FindProperty(obj.GetType(), _parts[^1])?.PropertyType;
        }
    }

    internal sealed class BindingExpression : BindingExpressionBase
    {
        readonly Binding _binding;
        readonly PathObserver _path;
        bool _applying, _applied;
        public override BindingBase Binding => _binding;
        public override bool UsesContext => _binding.Source == null || _binding.Source is RelativeBindingSource;

        public BindingExpression(Binding binding, BindableObject target, BindableProperty property, BindingMode mode) : base(target, property, mode)
        {
            _binding = binding;
            _path = new PathObserver(binding.Path, OnSourceChanged, mode is BindingMode.OneWay or BindingMode.TwoWay);
        }

        object? Root()
        {
            var src = _binding.Source;
            if (src is RelativeBindingSource rs) return rs.Resolve(Target);
            if (src != null) return src;
            if (Property == BindableObject.BindingContextProperty) return Target.BindingParent?.BindingContext;
            return Target.BindingContext;
        }

        public override void Apply()
        {
            if (Mode == BindingMode.OneTime && _applied && Root() == null) return;
            _path.Attach(Root());
            _applied = true;
            if (Mode == BindingMode.OneWayToSource) { UpdateSource(Target.GetValue(Property)); return; }
            Push();
        }

        void OnSourceChanged()
        {
            if (_applying) return;
            if (MainThread.IsMainThread) Push(); else MainThread.BeginInvokeOnMainThread(Push);
        }

        void Push()
        {
            object? value;
            if (!_path.TryRead(out value))
                value = _binding.FallbackValue ?? Property.DefaultValue;
            else
            {
                if (_binding.Converter != null)
                {
                    value = _binding.Converter.Convert(value, Property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
                    if (value == BindingBase.DoNothing) return;
                }
                value = _binding.Format(value);
            }
            _applying = true;
            try { Target.SetValueCore(Property, value, SetFlags.FromBinding); }
            finally { _applying = false; }
        }

        public override void UpdateSource(object? value)
        {
            if (_applying) return;
            if (_binding.Converter != null)
                value = _binding.Converter.ConvertBack(value, _path.LeafType() ?? typeof(object), _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            _applying = true;
            try { _path.TryWrite(value); }
            catch (ArgumentException) { } // a value the source can not take is dropped, as MAUI does
            finally { _applying = false; }
        }

        public override void Unapply() => _path.Detach();
    }

    internal sealed class MultiBindingExpression : BindingExpressionBase
    {
        readonly MultiBinding _binding;
        readonly List<(Binding b, PathObserver path)> _parts = new();
        public override BindingBase Binding => _binding;
        public override bool UsesContext => true;

        public MultiBindingExpression(MultiBinding binding, BindableObject target, BindableProperty property, BindingMode mode) : base(target, property, mode)
        {
            _binding = binding;
            foreach (var b in binding.Bindings.OfType<Binding>())
                _parts.Add((b, new PathObserver(b.Path, Push, true)));
        }

        public override void Apply()
        {
            foreach (var (b, p) in _parts)
                p.Attach(b.Source is RelativeBindingSource rs ? rs.Resolve(Target) : b.Source ?? Target.BindingContext);
            Push();
        }

        void Push()
        {
            var values = new object[_parts.Count];
            for (int i = 0; i < _parts.Count; i++)
            {
                var (b, p) = _parts[i];
                p.TryRead(out var v);
                if (b.Converter != null) v = b.Converter.Convert(v, typeof(object), b.ConverterParameter, CultureInfo.CurrentUICulture);
                values[i] = v!;
            }
            object? value = _binding.Converter != null
                ? _binding.Converter.Convert(values, Property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture)
                : _binding.StringFormat != null ? string.Format(CultureInfo.CurrentCulture, _binding.StringFormat, values) : values.FirstOrDefault();
            if (value == BindingBase.DoNothing) return;
            Target.SetValueCore(Property, value, SetFlags.FromBinding);
        }

        public override void Unapply() { foreach (var (_, p) in _parts) p.Detach(); }
    }

    /// <summary>Elements that hold dynamic resources, re-resolved when a resource dictionary changes.</summary>
    internal static class DynamicResources
    {
        static readonly List<WeakReference<BindableObject>> _holders = new();
        public static void Register(BindableObject b)
        {
            lock (_holders)
                if (!_holders.Any(w => w.TryGetTarget(out var t) && t == b)) _holders.Add(new WeakReference<BindableObject>(b));
        }
        public static void Unregister(BindableObject b) { }
        public static void Refresh()
        {
            BindableObject[] all;
            lock (_holders)
            {
                _holders.RemoveAll(w => !w.TryGetTarget(out _));
                all = _holders.Select(w => w.TryGetTarget(out var t) ? t : null).Where(t => t != null).ToArray()!;
            }
            foreach (var b in all) b.ApplyDynamicResources();
        }
    }
}
