// Part of the MAUI stand-in: the XAML runtime loader (what MAUI's XAML inflator does). It reads the embedded
// .xaml whose x:Class is the calling type and builds its tree onto the existing root: xmlns to types, attributes
// through type converters, property elements, attached and content properties, x: directives, markup extensions,
// name scopes, templates (built when used) and event handlers wired to the code-behind's methods.
using System.Collections;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute([CallerFilePath] string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
        public XamlParseException(string message, Exception? innerException) : base(message, innerException) { }
    }

    public interface IMarkupExtension { object? ProvideValue(IServiceProvider serviceProvider); }
    public interface IMarkupExtension<out T> : IMarkupExtension { new T ProvideValue(IServiceProvider serviceProvider); }

    public interface IProvideValueTarget { object? TargetObject { get; } object? TargetProperty { get; } }

    public static class Extensions
    {
        /// <summary>Builds the tree of the embedded .xaml whose x:Class is callingType onto view.</summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view!, callingType);
            return view;
        }

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
        {
            XamlLoader.LoadText(view!, xaml, "(string)");
            return view;
        }
    }

    public static class XamlLoader
    {
        const string MauiNs = "http://schemas.microsoft.com/dotnet/2021/maui";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
        const string ToolkitNs = "http://schemas.microsoft.com/dotnet/2022/maui/toolkit";

        static readonly ConcurrentDictionary<Assembly, Dictionary<string, string>> _resources = new();
        static readonly ConditionalWeakTable<object, INameScope> _rootScopes = new();

        static Dictionary<string, string> ResourcesOf(Assembly asm) => _resources.GetOrAdd(asm, a =>
        {
            var map = new Dictionary<string, string>();
            foreach (var name in a.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
            {
                using var s = a.GetManifestResourceStream(name)!;
                using var r = XmlReader.Create(s, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
                try
                {
                    if (r.MoveToContent() == XmlNodeType.Element && r.GetAttribute("Class", XNs) is { } cls) map[cls] = name;
                }
                catch (XmlException) { }
            }
            return map;
        });

        public static void Load(object root, Type callingType)
        {
            if (!ResourcesOf(callingType.Assembly).TryGetValue(callingType.FullName!, out var resource))
                throw new XamlParseException($"No embedded XAML found for {callingType.FullName}");
            using var s = callingType.Assembly.GetManifestResourceStream(resource)!;
            using var reader = new StreamReader(s);
            LoadText(root, reader.ReadToEnd(), resource);
        }

        public static void LoadText(object root, string xaml, string file)
        {
            var doc = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
            var scope = new NameScope();
            var ctx = new Context(file, root, scope);
            if (root is BindableObject b) NameScope.SetNameScope(b, scope);
            _rootScopes.AddOrUpdate(root, scope);
            ctx.Populate(root, doc.Root!, isRoot: true);
            ctx.RunDeferred();
        }

        /// <summary>The named element of a loaded root (what the generated InitializeComponent fills its fields with).</summary>
        public static T? FindName<T>(object root, string name) where T : class
            => _rootScopes.TryGetValue(root, out var s) ? s.FindByName(name) as T : null;

        // ---------------------------------------------------------------------------------------------------

        sealed class ServiceProvider : IServiceProvider, IProvideValueTarget
        {
            public object? TargetObject { get; init; }
            public object? TargetProperty { get; init; }
            public object? GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        }

        internal sealed class Context
        {
            readonly string _file;
            readonly object _root;
            readonly INameScope _scope;
            readonly List<object> _stack;
            readonly List<Action> _deferred = new();

            public Context(string file, object root, INameScope scope, List<object>? outerStack = null)
            { _file = file; _root = root; _scope = scope; _stack = outerStack != null ? new List<object>(outerStack) : new List<object>(); }

            XamlParseException Error(XObject? node, string message, Exception? inner = null)
            {
                var li = node as IXmlLineInfo;
                var pos = li?.HasLineInfo() == true ? $"Position {li.LineNumber}:{li.LinePosition}. " : "";
                return new XamlParseException($"{_file}: {pos}{message}", inner);
            }

            public void RunDeferred()
            {
                foreach (var a in _deferred.ToList()) a();
                _deferred.Clear();
            }

            // ---- types -----------------------------------------------------------------------------------

            static readonly ConcurrentDictionary<string, Type?> _typeCache = new();

            /// <summary>The loaded assemblies, with MAUI's own and those the app references (loaded here when not yet).</summary>
            static IEnumerable<Assembly> Assemblies()
            {
                var known = new List<Assembly> { typeof(Label).Assembly, typeof(Microsoft.Maui.Graphics.Color).Assembly };
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    if (!known.Contains(a)) known.Add(a);
                    foreach (var r in a.GetReferencedAssemblies())
                    {
                        if (r.Name == null || r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft.Extensions") || known.Any(k => k.GetName().Name == r.Name)) continue;
                        try { known.Add(Assembly.Load(r)); } catch (Exception) { }
                    }
                }
                return known;
            }

            static Type? FindType(IEnumerable<string> namespaces, string name, string? assembly)
            {
                var key = string.Join(";", namespaces) + "|" + name + "|" + assembly;
                if (_typeCache.TryGetValue(key, out var cached)) return cached;
                var found = Find();
                if (found != null) _typeCache[key] = found;
                return found;
                Type? Find()
                {
                    IEnumerable<Assembly> asms = Assemblies();
                    if (assembly != null)
                    {
                        var named = asms.FirstOrDefault(a => a.GetName().Name == assembly);
                        if (named == null) try { named = Assembly.Load(assembly); } catch (Exception) { }
                        asms = named != null ? new[] { named }.Concat(asms) : asms;
                    }
                    foreach (var ns in namespaces)
                        foreach (var a in asms)
                        {
                            var t = a.GetType(ns + "." + name, false);
                            if (t != null) return t;
                        }
                    return null;
                }
            }

            static (string[] namespaces, string? assembly) Namespaces(string xmlns)
            {
                if (xmlns == MauiNs || xmlns == "")
                    return (new[] { "Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui.Graphics", "Microsoft.Maui", "Microsoft.Maui.Layouts" }, null);
                if (xmlns == ToolkitNs)
                    return (new[] { "CommunityToolkit.Maui.Views", "CommunityToolkit.Maui.Converters", "CommunityToolkit.Maui.Behaviors", "CommunityToolkit.Maui" }, null);
                if (xmlns.StartsWith("clr-namespace:"))
                {
                    var parts = xmlns["clr-namespace:".Length..].Split(';');
                    string? asm = parts.Skip(1).Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("assembly="))?["assembly=".Length..];
                    return (new[] { parts[0].Trim() }, asm);
                }
                if (xmlns.StartsWith("using:")) return (new[] { xmlns[6..] }, null);
                return (Array.Empty<string>(), null);
            }

            Type ResolveType(XName name, XObject node, bool extension = false)
            {
                var (nss, asm) = Namespaces(name.NamespaceName);
                var local = name.LocalName;
                var t = (extension ? FindType(nss, local + "Extension", asm) : null) ?? FindType(nss, local, asm);
                return t ?? throw Error(node, $"Type {local} not found in xmlns {name.NamespaceName}");
            }

            Type ResolveTypeName(string qualified, XElement scopeElement, XObject node)
            {
                var i = qualified.IndexOf(':');
                var prefix = i < 0 ? "" : qualified[..i];
                var local = i < 0 ? qualified : qualified[(i + 1)..];
                var ns = prefix == "" ? scopeElement.GetDefaultNamespace() : scopeElement.GetNamespaceOfPrefix(prefix)
                    ?? throw Error(node, $"Undeclared xmlns prefix \"{prefix}\"");
                if (ns.NamespaceName == XNs)
                    return local switch
                    {
                        "String" => typeof(string), "Double" => typeof(double), "Int32" => typeof(int), "Boolean" => typeof(bool),
                        "Object" => typeof(object), "Single" => typeof(float), "Int64" => typeof(long), "Decimal" => typeof(decimal),
                        "TimeSpan" => typeof(TimeSpan), "DateTime" => typeof(DateTime), "Char" => typeof(char), "Uri" => typeof(Uri),
                        _ => throw Error(node, $"Type x:{local} not found")
                    };
                return ResolveType(ns + local, node);
            }

            // ---- objects ---------------------------------------------------------------------------------

            public object? CreateObject(XElement el)
            {
                if (el.Name.NamespaceName == XNs || el.Name.NamespaceName == X2006)
                {
                    var text = el.Value;
                    switch (el.Name.LocalName)
                    {
                        case "Null": return null;
                        case "String": return text;
                        case "Double": return double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                        case "Int32": return int.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                        case "Boolean": return bool.Parse(text.Trim());
                        case "Type": return ResolveTypeName((string?)el.Attribute("TypeName") ?? text, el, el);
                        case "Static": return StaticMember((string?)el.Attribute("Member") ?? text, el, el);
                        case "Reference": return Reference((string?)el.Attribute("Name") ?? text, el, null, null);
                    }
                    throw Error(el, $"x:{el.Name.LocalName} is not supported");
                }
                if (el.Name.LocalName == "OnPlatform" && el.Name.NamespaceName == MauiNs) return OnPlatformElement(el);
                var type = ResolveType(el.Name, el);
                if (typeof(ElementTemplate).IsAssignableFrom(type) && !typeof(DataTemplateSelector).IsAssignableFrom(type)) return Template(type, el);

                object? obj;
                var args = el.Elements().FirstOrDefault(e => e.Name.LocalName == "Arguments" && e.Name.NamespaceName == XNs);
                var contentText = string.Concat(el.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
                if (args != null)
                {
                    var values = args.Elements().Select(CreateObject).ToArray();
                    var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == values.Length)
                        ?? throw Error(el, $"No constructor of {type.Name} takes {values.Length} arguments");
                    obj = ctor.Invoke(ctor.GetParameters().Select((p, i) => TypeConversion.ConvertTo(values[i], p.ParameterType)).ToArray());
                }
                else if (contentText.Length > 0 && !el.HasElements && ContentPropertyOf(type) == null && XamlConverters.TryConvert(contentText, type, null, out var fromText))
                    return fromText;
                else obj = Construct(type, el);
                Populate(obj!, el, isRoot: false);
                return obj;
            }

            object Construct(Type type, XElement el)
            {
                if (type == typeof(Style) || typeof(TriggerBase).IsAssignableFrom(type))
                {
                    var tt = (string?)el.Attribute("TargetType") ?? throw Error(el, $"{type.Name} needs a TargetType");
                    return Activator.CreateInstance(type, TargetTypeOf(tt, el))!;
                }
                if (type.GetConstructor(Type.EmptyTypes) is { } def) return def.Invoke(null);
                // constructors whose parameters are named by attributes (LinearItemsLayout Orientation, GridItemsLayout Span...)
                foreach (var c in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
                {
                    var ps = c.GetParameters();
                    var values = new object?[ps.Length];
                    bool ok = true;
                    for (int i = 0; i < ps.Length && ok; i++)
                    {
                        var a = el.Attributes().FirstOrDefault(x => x.Name.LocalName.Equals(ps[i].Name, StringComparison.OrdinalIgnoreCase));
                        if (a != null && XamlConverters.TryConvert(a.Value, ps[i].ParameterType, null, out var v)) values[i] = v;
                        else if (ps[i].HasDefaultValue) values[i] = ps[i].DefaultValue;
                        else ok = false;
                    }
                    if (ok) return c.Invoke(values);
                }
                throw Error(el, $"Cannot create {type.FullName}: no parameterless constructor");
            }

            Type TargetTypeOf(string value, XElement el)
            {
                value = value.Trim();
                if (value.StartsWith("{")) return (Type)EvaluateMarkup(value, el, null, null, el)!;
                return ResolveTypeName(value, el, el);
            }

            object? OnPlatformElement(XElement el)
            {
                var targs = (string?)el.Attribute(XName.Get("TypeArguments", XNs));
                var type = targs != null ? ResolveTypeName(targs, el, el) : typeof(object);
                string? chosen = (string?)el.Attribute("Default");
                XElement? chosenEl = null;
                foreach (var on in el.Elements().Where(e => e.Name.LocalName == "On"))
                {
                    var platforms = ((string?)on.Attribute("Platform") ?? "").Split(',').Select(p => p.Trim());
                    if (!platforms.Contains("Android")) continue;
                    chosen = (string?)on.Attribute("Value");
                    chosenEl = on.Elements().FirstOrDefault(e => e.Name.LocalName.EndsWith(".Value"))?.Elements().FirstOrDefault();
                }
                if (chosenEl != null) return CreateObject(chosenEl);
                if (chosen == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
                return ConvertString(chosen, type, null, el);
            }

            object Template(Type type, XElement el)
            {
                var body = el.Elements().FirstOrDefault(e => !e.Name.LocalName.Contains('.'));
                var template = (ElementTemplate)Activator.CreateInstance(type)!;
                if (body == null) return template;
                var outerScope = _scope;
                var stack = _stack.ToList();
                var file = _file; var root = _root;
                template.LoadTemplate = () =>
                {
                    var scope = new NameScope { Outer = outerScope as NameScope };
                    var ctx = new Context(file, root, scope, stack);
                    var content = ctx.CreateObject(body)!;
                    if (content is BindableObject b) NameScope.SetNameScope(b, scope);
                    ctx.RunDeferred();
                    return content;
                };
                return template;
            }

            // ---- populate --------------------------------------------------------------------------------

            static readonly HashSet<string> SkippedX = new() { "Class", "DataType", "TypeArguments", "FieldModifier", "Key", "Name", "ClassModifier", "Uid", "Shared" };

            public void Populate(object obj, XElement el, bool isRoot)
            {
                _stack.Add(obj);
                try
                {
                    if (el.Attribute(XName.Get("Name", XNs)) is { } xname)
                    {
                        if (obj is VisualState or VisualStateGroup) { }
                        else try { _scope.RegisterName(xname.Value, obj); }
                        catch (ArgumentException e) { throw Error(xname, e.Message); }
                        if (obj is Element e2 && e2.StyleId == null) e2.StyleId = xname.Value;
                        if (obj is VisualState vs) vs.Name = xname.Value;
                        if (obj is VisualStateGroup vg) vg.Name = xname.Value;
                    }
                    // resources first: the attributes and children may use them
                    foreach (var pe in el.Elements().Where(e => e.Name.LocalName.EndsWith(".Resources")))
                        PropertyElement(obj, pe);
                    if (obj is Setter setter) { PopulateSetter(setter, el); return; }
                    foreach (var a in el.Attributes())
                    {
                        if (a.IsNamespaceDeclaration) continue;
                        var ns = a.Name.NamespaceName;
                        if (ns == XNs || ns == X2006) { if (!SkippedX.Contains(a.Name.LocalName)) throw Error(a, $"x:{a.Name.LocalName} is not supported"); continue; }
                        if (ns.StartsWith("http://schemas.openxmlformats.org") || ns.StartsWith("http://xamarin.com/schemas/2014/forms/design") || ns.StartsWith("http://schemas.microsoft.com/expression")) continue;
                        if (a.Name.LocalName is "TargetType" && (obj is Style || obj is TriggerBase)) continue;
                        if (!isRoot && Construct_UsedAttribute(obj, a)) continue;
                        SetAttribute(obj, a, el);
                    }
                    var content = new List<XNode>();
                    foreach (var child in el.Nodes())
                    {
                        if (child is XElement ce)
                        {
                            if (ce.Name.NamespaceName == XNs && ce.Name.LocalName == "Arguments") continue;
                            if (ce.Name.LocalName.Contains('.'))
                            {
                                if (!ce.Name.LocalName.EndsWith(".Resources")) PropertyElement(obj, ce);
                            }
                            else content.Add(ce);
                        }
                        else if (child is XText t && !string.IsNullOrWhiteSpace(t.Value)) content.Add(t);
                    }
                    if (content.Count > 0) Content(obj, el, content);
                }
                finally { _stack.RemoveAt(_stack.Count - 1); }
            }

            static bool Construct_UsedAttribute(object obj, XAttribute a)
                => obj is ItemsLayout && a.Name.LocalName == "Orientation";

            void PopulateSetter(Setter setter, XElement el)
            {
                var propName = (string?)el.Attribute("Property") ?? throw Error(el, "Setter needs a Property");
                setter.TargetName = (string?)el.Attribute("TargetName");
                var valueAttr = el.Attribute("Value");
                var valueElement = el.Elements().FirstOrDefault(e => e.Name.LocalName.EndsWith(".Value"))?.Elements().FirstOrDefault()
                    ?? el.Elements().FirstOrDefault(e => !e.Name.LocalName.Contains('.'));
                void Resolve(Type targetType)
                {
                    setter.Property = BindablePropertyByName(propName, targetType, el)
                        ?? throw Error(el, $"Cannot resolve property \"{propName}\" on type \"{targetType.Name}\"");
                    if (valueElement != null) setter.Value = CreateObject(valueElement);
                    else if (valueAttr != null)
                        setter.Value = valueAttr.Value.TrimStart().StartsWith("{") && !valueAttr.Value.StartsWith("{}")
                            ? EvaluateMarkup(valueAttr.Value, el, setter, setter.Property, valueAttr)
                            : ConvertString(valueAttr.Value, setter.Property.ReturnType, setter.Property.PropertyName, valueAttr);
                }
                if (setter.TargetName != null)
                {
                    var name = setter.TargetName;
                    _deferred.Add(() => Resolve(_scope.FindByName(name)?.GetType() ?? typeof(VisualElement)));
                    return;
                }
                var owner = _stack.AsEnumerable().Reverse().Select(o => o switch { Style s => s.TargetType, TriggerBase t => t.TargetType, VisualElement v => v.GetType(), _ => null })
                    .FirstOrDefault(t => t != null) ?? typeof(VisualElement);
                Resolve(owner);
            }

            BindableProperty? BindablePropertyByName(string name, Type targetType, XElement scope)
            {
                var dot = name.LastIndexOf('.');
                if (dot > 0)
                {
                    var owner = ResolveTypeName(name[..dot], scope, scope);
                    return FindBindable(owner, name[(dot + 1)..]);
                }
                return FindBindable(targetType, name);
            }

            static BindableProperty? FindBindable(Type type, string name)
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                    if (f != null && f.GetValue(null) is BindableProperty bp) return bp;
                    var p = t.GetProperty(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                    if (p != null && p.GetValue(null) is BindableProperty bp2) return bp2;
                }
                return null;
            }

            static PropertyInfo? FindClr(Type type, string name) => PathObserver.FindProperty(type, name);

            static Type? ContentPropertyOf(Type type, out string? name)
            {
                name = null;
                for (var t = type; t != null; t = t.BaseType)
                {
                    var a = t.GetCustomAttributes(false).FirstOrDefault(x => x.GetType().Name == "ContentPropertyAttribute");
                    if (a != null) { name = (string?)a.GetType().GetProperty("Name")!.GetValue(a); return t; }
                }
                return null;
            }
            static string? ContentPropertyOf(Type type) { ContentPropertyOf(type, out var n); return n; }

            void Content(object obj, XElement el, List<XNode> nodes)
            {
                if (obj is ResourceDictionary rd)
                {
                    foreach (var n in nodes.OfType<XElement>()) AddToDictionary(rd, n);
                    return;
                }
                var name = ContentPropertyOf(obj.GetType());
                if (name == null)
                {
                    if (obj is IList list) { foreach (var n in nodes.OfType<XElement>()) list.Add(CreateObject(n)); return; }
                    throw Error(el, $"Can not set the content of {el.Name.LocalName} as it doesn't have a ContentPropertyAttribute");
                }
                SetPropertyFromNodes(obj, name, nodes, el);
            }

            void AddToDictionary(ResourceDictionary rd, XElement n)
            {
                var key = (string?)n.Attribute(XName.Get("Key", XNs));
                var value = CreateObject(n);
                if (key != null) rd[key] = value!;
                else if (value is Style s) rd.Add(s);
                else if (value is ResourceDictionary merged) rd.MergedDictionaries.Add(merged);
                else throw Error(n, "Resources in ResourceDictionary require a x:Key attribute");
            }

            void PropertyElement(object obj, XElement pe)
            {
                var local = pe.Name.LocalName;
                var dot = local.LastIndexOf('.');
                var ownerName = local[..dot];
                var prop = local[(dot + 1)..];
                var nodes = pe.Nodes().Where(n => n is XElement || n is XText t && !string.IsNullOrWhiteSpace(t.Value)).ToList();
                // attached property (Grid.RowDefinitions is the element's own; BindableLayout.ItemTemplate is attached)
                var ownerType = TryResolveType(pe.Name.Namespace + ownerName, pe);
                if (ownerType != null && !ownerType.IsInstanceOfType(obj) && FindBindable(ownerType, prop) is { } attached && obj is BindableObject bo)
                {
                    var elements = nodes.OfType<XElement>().ToList();
                    if (elements.Count == 0) { bo.SetValue(attached, ConvertString(string.Concat(nodes.OfType<XText>().Select(t => t.Value)).Trim(), attached.ReturnType, prop, pe)); return; }
                    var values = elements.Select(CreateObject).ToList();
                    if (values.Count == 1 && (values[0] == null || attached.ReturnType.IsInstanceOfType(values[0]))) { bo.SetValue(attached, values[0]); return; }
                    // several children (or one of the item type) go into the collection the property holds
                    var collection = bo.GetValue(attached) ?? throw Error(pe, $"{local} holds no collection to add to");
                    for (int i = 0; i < values.Count; i++) AddToCollection(collection, values[i], elements[i]);
                    return;
                }
                SetPropertyFromNodes(obj, prop, nodes, pe);
            }

            Type? TryResolveType(XName name, XObject node)
            {
                try { return ResolveType(name, node); } catch (XamlParseException) { return null; }
            }

            void SetPropertyFromNodes(object obj, string prop, List<XNode> nodes, XElement el)
            {
                var type = obj.GetType();
                var bp = FindBindable(type, prop);
                var clr = FindClr(type, prop);
                var propType = bp?.ReturnType ?? clr?.PropertyType ?? throw Error(el, $"No property, BindableProperty, or event found for \"{prop}\" on {type.Name}");
                object? current = bp != null && obj is BindableObject b0 ? b0.GetValue(bp) : clr?.CanRead == true ? clr.GetValue(obj) : null;
                bool writable = bp != null ? !bp.IsReadOnly : clr?.SetMethod?.IsPublic == true;

                if (nodes.Count == 1 && nodes[0] is XText text)
                {
                    Assign(obj, bp, clr, ConvertString(text.Value.Trim(), propType, prop, el), el);
                    return;
                }
                var elements = nodes.OfType<XElement>().ToList();
                if (current is ResourceDictionary rd && !(elements.Count == 1 && elements[0].Name.LocalName == "ResourceDictionary" && writable))
                {
                    foreach (var e in elements) AddToDictionary(rd, e);
                    return;
                }
                bool isCollection = current is IList || (current != null && current.GetType().GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>)));
                if (isCollection && (elements.Count != 1 || !writable || !IsAssignable(propType, elements[0])))
                {
                    foreach (var e in elements) AddToCollection(current!, CreateObject(e), e);
                    return;
                }
                if (elements.Count != 1) throw Error(el, $"Property {prop} takes a single value");
                var value = CreateObject(elements[0]);
                Assign(obj, bp, clr, value, elements[0]);
            }

            bool IsAssignable(Type propType, XElement e)
            {
                var t = TryResolveType(e.Name, e);
                return t != null && propType.IsAssignableFrom(t);
            }

            void AddToCollection(object collection, object? item, XElement e)
            {
                // items converted to the collection's item type where MAUI does it (a ShellContent in Shell.Items...)
                var itemType = collection.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))?.GetGenericArguments()[0];
                if (itemType != null && item != null && !itemType.IsInstanceOfType(item)) item = TypeConversion.ConvertTo(item, itemType);
                if (collection is IList list) { list.Add(item); return; }
                var add = collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1 && (item == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(item)))
                    ?? throw Error(e, $"Cannot add {item?.GetType().Name} to {collection.GetType().Name}");
                add.Invoke(collection, new[] { item });
            }

            void Assign(object obj, BindableProperty? bp, PropertyInfo? clr, object? value, XObject node)
            {
                try
                {
                    if (value is BindingBase binding && (bp != null || !clr!.PropertyType.IsAssignableFrom(typeof(BindingBase))))
                    {
                        if (bp != null && obj is BindableObject bb) { bb.SetBinding(bp, binding); return; }
                        throw Error(node, $"Cannot assign a binding to {clr!.Name}: it is not a BindableProperty");
                    }
                    if (bp != null && obj is BindableObject b) { b.SetValue(bp, TypeConversion.ConvertTo(value, bp.ReturnType)); return; }
                    if (clr != null && clr.SetMethod != null) { clr.SetValue(obj, TypeConversion.ConvertTo(value, clr.PropertyType)); return; }
                    throw Error(node, $"Property {(bp?.PropertyName ?? clr?.Name)} is read-only");
                }
                catch (XamlParseException) { throw; }
                catch (Exception e) { throw Error(node, $"Cannot assign property \"{bp?.PropertyName ?? clr?.Name}\": {(e is TargetInvocationException { InnerException: { } ie } ? ie.Message : e.Message)}", e); }
            }

            object? ConvertString(string value, Type type, string? propertyName, XObject node)
            {
                if (type == typeof(Type)) return TargetTypeOf(value, node as XElement ?? node.Parent!);
                try
                {
                    if (XamlConverters.TryConvert(value, type, propertyName, out var r)) return r;
                }
                catch (Exception e) { throw Error(node, $"Cannot convert \"{value}\" into {type.Name}", e); }
                throw Error(node, $"Cannot convert \"{value}\" into {type.Name}");
            }

            void SetAttribute(object obj, XAttribute a, XElement el)
            {
                var name = a.Name.LocalName;
                var raw = a.Value;
                var type = obj.GetType();
                if (name.Contains('.'))
                {
                    var dot = name.LastIndexOf('.');
                    var owner = a.Name.Namespace == XNamespace.None ? ResolveTypeName(name[..dot], el, a) : ResolveType(a.Name.Namespace + name[..dot], a);
                    var abp = FindBindable(owner, name[(dot + 1)..]);
                    if (abp == null)
                    {
                        if (owner.IsInstanceOfType(obj)) { SetAttributeNamed(obj, name[(dot + 1)..], raw, a, el); return; }
                        throw Error(a, $"No property, BindableProperty, or event found for \"{name}\"");
                    }
                    if (obj is not BindableObject target) throw Error(a, $"Cannot set attached property {name} on {type.Name}");
                    SetValueOrMarkup(target, abp, null, raw, a, el);
                    return;
                }
                SetAttributeNamed(obj, name, raw, a, el);
            }

            void SetAttributeNamed(object obj, string name, string raw, XAttribute a, XElement el)
            {
                var type = obj.GetType();
                if (obj is ResourceDictionary sourced && name == "Source") { LoadSource(sourced, raw, a); return; }
                var ev = type.GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
                if (ev != null && !raw.TrimStart().StartsWith("{")) { HookEvent(obj, ev, raw, a); return; }
                var bp = FindBindable(type, name);
                var clr = FindClr(type, name);
                if (bp == null && clr == null) throw Error(a, $"No property, BindableProperty, or event found for \"{name}\" on {type.Name}");
                SetValueOrMarkup(obj, bp, clr, raw, a, el);
            }

            void SetValueOrMarkup(object obj, BindableProperty? bp, PropertyInfo? clr, string raw, XAttribute a, XElement el)
            {
                var propType = bp?.ReturnType ?? clr!.PropertyType;
                var trimmed = raw.TrimStart();
                if (trimmed.StartsWith("{}")) { Assign(obj, bp, clr, ConvertString(trimmed[2..], propType, bp?.PropertyName ?? clr!.Name, a), a); return; }
                if (trimmed.StartsWith("{"))
                {
                    var parsed = Markup.Parse(trimmed, a, this);
                    var kind = parsed.Name;
                    if ((kind == "DynamicResource") && bp != null && obj is BindableObject db)
                    {
                        db.SetDynamicResource(bp, parsed.Positional ?? parsed.Named["Key"]);
                        return;
                    }
                    if (IsReference(kind))
                    {
                        var refName = parsed.Positional ?? parsed.Named["Name"];
                        _deferred.Add(() => Assign(obj, bp, clr, Reference(refName, el, null, a), a));
                        return;
                    }
                    var value = Evaluate(parsed, el, obj, (object?)bp ?? clr, a);
                    if (value is DeferredBinding deferred) { _deferred.Add(() => Assign(obj, bp, clr, deferred.Build(), a)); return; }
                    if (value is string s && propType != typeof(string) && propType != typeof(object)) value = ConvertString(s, propType, bp?.PropertyName ?? clr!.Name, a);
                    Assign(obj, bp, clr, value, a);
                    return;
                }
                Assign(obj, bp, clr, ConvertString(raw, propType, bp?.PropertyName ?? clr!.Name, a), a);
            }

            /// <summary>ResourceDictionary Source="X.xaml": the embedded .xaml at that path (relative to this one) merged in.</summary>
            void LoadSource(ResourceDictionary rd, string source, XObject node)
            {
                var asm = _root.GetType().Assembly;
                var dir = _file.Contains('/') ? _file[.._file.LastIndexOf('/')] : "";
                var parts = new List<string>(source.StartsWith("/") ? new string[0] : dir.Split('/', StringSplitOptions.RemoveEmptyEntries));
                foreach (var seg in source.Split('/', StringSplitOptions.RemoveEmptyEntries))
                    if (seg == "..") { if (parts.Count > 0) parts.RemoveAt(parts.Count - 1); } else if (seg != ".") parts.Add(seg);
                var path = string.Join("/", parts);
                var name = asm.GetManifestResourceNames().FirstOrDefault(n => n == path)
                    ?? asm.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("/" + source.TrimStart('/')) || n == source.TrimStart('/'))
                    ?? throw Error(node, $"Resource \"{source}\" not found");
                ResourceDictionary loaded;
                var cls = ResourcesOf(asm).FirstOrDefault(kv => kv.Value == name).Key;
                if (cls != null && asm.GetType(cls) is { } t && typeof(ResourceDictionary).IsAssignableFrom(t)) loaded = (ResourceDictionary)Activator.CreateInstance(t)!;
                else
                {
                    loaded = new ResourceDictionary();
                    using var reader = new StreamReader(asm.GetManifestResourceStream(name)!);
                    LoadText(loaded, reader.ReadToEnd(), name);
                }
                rd.Source = new Uri(source, UriKind.Relative);
                rd.MergedDictionaries.Add(loaded);
            }

            static bool IsReference(string kind) => kind is "x:Reference" or "Reference";

            void HookEvent(object obj, EventInfo ev, string methodName, XAttribute a)
            {
                var method = _root.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == methodName).OrderBy(m => m.DeclaringType == _root.GetType() ? 0 : 1).FirstOrDefault()
                    ?? throw Error(a, $"No method {methodName} with correct signature found on type {_root.GetType()}");
                var handlerType = ev.EventHandlerType!;
                Delegate? d = null;
                try { d = method.IsStatic ? Delegate.CreateDelegate(handlerType, method, false) : Delegate.CreateDelegate(handlerType, _root, method, false); }
                catch (ArgumentException) { }
                if (d == null)
                {
                    var invoke = handlerType.GetMethod("Invoke")!;
                    var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                    var mps = method.GetParameters();
                    if (mps.Length > ps.Length) throw Error(a, $"No method {methodName} with correct signature found on type {_root.GetType()}");
                    var callArgs = mps.Select((p, i) => (Expression)Expression.Convert(ps[i], p.ParameterType)).ToArray();
                    var call = method.IsStatic ? Expression.Call(method, callArgs) : Expression.Call(Expression.Constant(_root), method, callArgs);
                    d = Expression.Lambda(handlerType, call, ps).Compile();
                }
                ev.AddEventHandler(obj, d);
            }

            // ---- markup extensions -----------------------------------------------------------------------

            internal object? EvaluateMarkup(string text, XElement el, object? target, object? property, XObject node)
                => Evaluate(Markup.Parse(text, node, this), el, target, property, node);

            object? Value(string raw, XElement el, XObject node)
                => raw.TrimStart().StartsWith("{") && !raw.StartsWith("{}") ? Evaluate(Markup.Parse(raw.Trim(), node, this), el, null, null, node) : raw;

            sealed class DeferredBinding
            {
                public Func<object> Build = null!;
            }

            object? Evaluate(Markup m, XElement el, object? target, object? property, XObject node)
            {
                switch (m.Name)
                {
                    case "Binding":
                    {
                        var b = new Binding(m.Positional ?? (m.Named.TryGetValue("Path", out var p) ? p : "."));
                        object? deferredSource = null;
                        foreach (var (k, v) in m.Named)
                            switch (k)
                            {
                                case "Path": break;
                                case "Mode": b.Mode = Enum.Parse<BindingMode>(v, true); break;
                                case "Converter": b.Converter = (IValueConverter?)Value(v, el, node); break;
                                case "ConverterParameter": b.ConverterParameter = Value(v, el, node); break;
                                case "StringFormat": b.StringFormat = v; break;
                                case "FallbackValue": b.FallbackValue = Value(v, el, node); break;
                                case "TargetNullValue": b.TargetNullValue = Value(v, el, node); break;
                                case "UpdateSourceEventName": b.UpdateSourceEventName = v; break;
                                case "x:DataType": break;
                                case "Source":
                                    var sm = v.TrimStart().StartsWith("{") ? Markup.Parse(v.Trim(), node, this) : null;
                                    if (sm != null && IsReference(sm.Name)) deferredSource = sm.Positional ?? sm.Named["Name"];
                                    else b.Source = Value(v, el, node);
                                    break;
                                default: throw Error(node, $"Binding has no property {k}");
                            }
                        if (deferredSource is string refName)
                            return new DeferredBinding { Build = () => { b.Source = Reference(refName, el, null, node); return b; } };
                        return b;
                    }
                    case "StaticResource":
                    {
                        var key = m.Positional ?? m.Named["Key"];
                        if (FindResource(key, out var value)) return value;
                        throw Error(node, $"StaticResource not found for key {key}");
                    }
                    case "DynamicResource":
                        return new DynamicResourceValue(m.Positional ?? m.Named["Key"]);
                    case "x:Static":
                        return StaticMember(m.Positional ?? m.Named["Member"], el, node);
                    case "x:Type":
                        return ResolveTypeName(m.Positional ?? m.Named["TypeName"], el, node);
                    case "x:Null":
                        return null;
                    case "x:Reference":
                    case "Reference":
                        return Reference(m.Positional ?? m.Named["Name"], el, null, node);
                    case "RelativeSource":
                    {
                        var mode = m.Named.TryGetValue("Mode", out var mv) ? mv : m.Positional;
                        if (mode == "Self") return RelativeBindingSource.Self;
                        if (mode == "TemplatedParent") return RelativeBindingSource.TemplatedParent;
                        var at = (Type)Value(m.Named["AncestorType"], el, node)!;
                        int level = m.Named.TryGetValue("AncestorLevel", out var lv) ? int.Parse(lv) : 1;
                        return new RelativeBindingSource(typeof(Element).IsAssignableFrom(at) ? RelativeBindingSourceMode.FindAncestor : RelativeBindingSourceMode.FindAncestorBindingContext, at, level);
                    }
                    case "OnPlatform":
                        return m.Named.TryGetValue("Android", out var av) ? Value(av, el, node) : m.Named.TryGetValue("Default", out var dv) ? Value(dv, el, node) : null;
                    case "OnIdiom":
                        return m.Named.TryGetValue("Phone", out var pv) ? Value(pv, el, node) : m.Named.TryGetValue("Default", out var d2) ? Value(d2, el, node) : null;
                    case "AppThemeBinding":
                        return m.Named.TryGetValue("Light", out var lt) ? Value(lt, el, node) : m.Named.TryGetValue("Default", out var d3) ? Value(d3, el, node) : null;
                    case "DataTemplate":
                        return new DataTemplate(ResolveTypeName(m.Positional ?? m.Named["TypeName"], el, node));
                    case "TemplateBinding":
                        return new Binding(m.Positional ?? m.Named["Path"], source: RelativeBindingSource.TemplatedParent);
                }
                // a markup extension class: prefix:Name or prefix:NameExtension
                var i = m.Name.IndexOf(':');
                var prefix = i < 0 ? "" : m.Name[..i];
                var ns = prefix == "" ? el.GetDefaultNamespace() : el.GetNamespaceOfPrefix(prefix) ?? throw Error(node, $"Undeclared xmlns prefix \"{prefix}\"");
                var type = ResolveType(ns + (i < 0 ? m.Name : m.Name[(i + 1)..]), node, extension: true);
                if (!typeof(IMarkupExtension).IsAssignableFrom(type)) throw Error(node, $"{type.FullName} is not a markup extension");
                var ext = (IMarkupExtension)Activator.CreateInstance(type)!;
                if (m.Positional != null)
                {
                    var cp = ContentPropertyOf(type) ?? throw Error(node, $"{type.Name} takes no positional argument");
                    type.GetProperty(cp)!.SetValue(ext, TypeConversion.ConvertTo(Value(m.Positional, el, node), type.GetProperty(cp)!.PropertyType));
                }
                foreach (var (k, v) in m.Named)
                {
                    var prop = type.GetProperty(k) ?? throw Error(node, $"{type.Name} has no property {k}");
                    var val = Value(v, el, node);
                    prop.SetValue(ext, val is string s ? ConvertString(s, prop.PropertyType, k, node) : TypeConversion.ConvertTo(val, prop.PropertyType));
                }
                return ext.ProvideValue(new ServiceProvider { TargetObject = target, TargetProperty = property });
            }

            bool FindResource(string key, out object? value)
            {
                for (int i = _stack.Count - 1; i >= 0; i--)
                {
                    var o = _stack[i];
                    if (o is ResourceDictionary rd && rd.TryGetValue(key, out value!)) return true;
                    if (o is IResourcesProvider { IsResourcesCreated: true } rp && rp.Resources.TryGetValue(key, out value!)) return true;
                }
                if (_root is BindableObject b && ResourceLookup.TryFind(b, key, out value)) return true;
                if (Application.Current is { } app && app.Resources.TryGetValue(key, out value!)) return true;
                value = null;
                return false;
            }

            object? StaticMember(string member, XElement el, XObject node)
            {
                var dot = member.LastIndexOf('.');
                if (dot < 0) throw Error(node, $"x:Static needs Type.Member, got {member}");
                var type = ResolveTypeName(member[..dot], el, node);
                var name = member[(dot + 1)..];
                const BindingFlags f = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
                if (type.GetField(name, f) is { } field) return field.GetValue(null);
                if (type.GetProperty(name, f) is { } prop) return prop.GetValue(null);
                throw Error(node, $"x:Static: {type.Name}.{name} not found");
            }

            object Reference(string name, XElement el, object? _, XObject? node)
                => _scope.FindByName(name) ?? throw Error(node, $"Can not find the object referenced by `{name}`");
        }

        /// <summary>A parsed markup extension: {Name Positional, Key=Value, ...}.</summary>
        internal sealed class Markup
        {
            public string Name = "";
            public string? Positional;
            public Dictionary<string, string> Named = new();

            public static Markup Parse(string text, XObject node, Context ctx)
            {
                text = text.Trim();
                if (!text.StartsWith("{") || !text.EndsWith("}")) throw new XamlParseException($"Invalid markup extension {text}");
                var body = text[1..^1].Trim();
                int sp = 0;
                while (sp < body.Length && !char.IsWhiteSpace(body[sp]) && body[sp] != ',') sp++;
                var m = new Markup { Name = body[..sp] };
                if (m.Name == "Binding" || m.Name == "TemplateBinding") { }
                foreach (var part in Split(body[sp..]))
                {
                    var p = part.Trim();
                    if (p.Length == 0) continue;
                    int eq = TopLevelIndexOf(p, '=');
                    if (eq < 0) m.Positional = Unquote(p);
                    else m.Named[p[..eq].Trim()] = Unquote(p[(eq + 1)..].Trim());
                }
                return m;
            }

            static string Unquote(string s) => s.Length >= 2 && (s[0] == '\'' && s[^1] == '\'' || s[0] == '"' && s[^1] == '"') ? s[1..^1] : s;

            static int TopLevelIndexOf(string s, char c)
            {
                int depth = 0; char quote = '\0';
                for (int i = 0; i < s.Length; i++)
                {
                    var ch = s[i];
                    if (quote != '\0') { if (ch == quote) quote = '\0'; continue; }
                    if (ch == '\'' || ch == '"') quote = ch;
                    else if (ch == '{') depth++;
                    else if (ch == '}') depth--;
                    else if (ch == c && depth == 0) return i;
                }
                return -1;
            }

            static IEnumerable<string> Split(string s)
            {
                int depth = 0, start = 0; char quote = '\0';
                for (int i = 0; i < s.Length; i++)
                {
                    var ch = s[i];
                    if (quote != '\0') { if (ch == quote) quote = '\0'; continue; }
                    if (ch == '\'' || ch == '"') quote = ch;
                    else if (ch == '{') depth++;
                    else if (ch == '}') depth--;
                    else if (ch == ',' && depth == 0) { yield return s[start..i]; start = i + 1; }
                }
                yield return s[start..];
            }
        }
    }
}
