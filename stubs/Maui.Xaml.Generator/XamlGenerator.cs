// Stands in for MAUI's XAML source generator: for each .xaml (AdditionalFiles) whose x:Class names a partial class
// of the compilation, it emits that class's x:Name fields (typed by their elements, resolved from xmlns) and an
// InitializeComponent() that runs the stand-in's runtime loader and fills the fields. Names the code-behind already
// declares get no second field (they are filled when writable). A class whose code-behind names no base gets the
// root element's type (with x:TypeArguments) as base, as MAUI's generator gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Maui.Xaml.Generator
{
    [Generator]
    public sealed class XamlGenerator : IIncrementalGenerator
    {
        const string MauiNs = "http://schemas.microsoft.com/dotnet/2021/maui";
        const string XNs = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string ToolkitNs = "http://schemas.microsoft.com/dotnet/2022/maui/toolkit";

        sealed class NamedElement
        {
            public string Name;
            public string Xmlns;
            public string LocalName;
        }

        sealed class XamlFile
        {
            public string Path;
            public string ClassName;
            public string RootXmlns;
            public string RootName;
            public List<(string Xmlns, string Name)> TypeArguments = new List<(string, string)>();
            public List<NamedElement> Names = new List<NamedElement>();
        }

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => Parse(t.Path, t.GetText(ct)?.ToString()))
                .Where(f => f != null);
            context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, pair) => Emit(spc, pair.Left, pair.Right));
        }

        static XamlFile Parse(string path, string text)
        {
            if (text == null) return null;
            XDocument doc;
            try { doc = XDocument.Parse(text); }
            catch (Exception) { return null; }
            var cls = (string)doc.Root.Attribute(XName.Get("Class", XNs));
            if (cls == null) return null;
            var file = new XamlFile { Path = path, ClassName = cls, RootXmlns = doc.Root.Name.NamespaceName, RootName = doc.Root.Name.LocalName };
            var typeArgs = (string)doc.Root.Attribute(XName.Get("TypeArguments", XNs));
            if (typeArgs != null)
                foreach (var arg in typeArgs.Split(',').Select(a => a.Trim()))
                {
                    var parts = arg.Split(':');
                    var prefix = parts.Length == 2 ? doc.Root.GetNamespaceOfPrefix(parts[0]) : doc.Root.GetDefaultNamespace();
                    file.TypeArguments.Add((prefix?.NamespaceName ?? "", parts[parts.Length - 1]));
                }
            foreach (var el in doc.Root.Descendants())
            {
                var name = (string)el.Attribute(XName.Get("Name", XNs));
                if (name == null || InTemplate(el)) continue;
                if (file.Names.Any(n => n.Name == name)) continue;
                file.Names.Add(new NamedElement { Name = name, Xmlns = el.Name.NamespaceName, LocalName = el.Name.LocalName });
            }
            return file;
        }

        static bool InTemplate(XElement el)
        {
            for (var p = el.Parent; p != null; p = p.Parent)
                if (p.Name.LocalName == "DataTemplate" || p.Name.LocalName == "ControlTemplate" || p.Name.LocalName == "Style") return true;
            return false;
        }

        static IEnumerable<string> Candidates(string xmlns, string local)
        {
            if (xmlns == MauiNs)
            {
                foreach (var ns in new[] { "Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui.Graphics", "Microsoft.Maui" })
                    yield return ns + "." + local;
            }
            else if (xmlns == ToolkitNs)
            {
                foreach (var ns in new[] { "CommunityToolkit.Maui.Views", "CommunityToolkit.Maui.Converters", "CommunityToolkit.Maui.Behaviors" })
                    yield return ns + "." + local;
            }
            else if (xmlns.StartsWith("clr-namespace:"))
                yield return xmlns.Substring("clr-namespace:".Length).Split(';')[0].Trim() + "." + local;
        }

        static void Emit(SourceProductionContext spc, XamlFile file, Compilation compilation)
        {
            var cls = compilation.GetTypeByMetadataName(file.ClassName);
            if (cls == null || cls.IsGenericType || cls.ContainingType != null) return;
            bool partial = cls.DeclaringSyntaxReferences.Any(r => r.GetSyntax() is ClassDeclarationSyntax c && c.Modifiers.Any(SyntaxKind.PartialKeyword));
            if (!partial) return;

            var declared = new HashSet<string>(cls.GetMembers().Select(m => m.Name));
            var sb = new StringBuilder();
            sb.AppendLine("// <auto-generated/> from " + System.IO.Path.GetFileName(file.Path) + " by Maui.Xaml.Generator");
            sb.AppendLine("#nullable disable");
            var ns = cls.ContainingNamespace.IsGlobalNamespace ? null : cls.ContainingNamespace.ToDisplayString();
            if (ns != null) sb.AppendLine("namespace " + ns + "\n{");
            string baseList = "";
            if (cls.BaseType == null || cls.BaseType.SpecialType == SpecialType.System_Object)
            {
                var n = file.TypeArguments.Count;
                var root = Candidates(file.RootXmlns, n > 0 ? file.RootName + "`" + n : file.RootName).Select(compilation.GetTypeByMetadataName).FirstOrDefault(t => t != null);
                var args = file.TypeArguments.Select(a => Candidates(a.Xmlns, a.Name).Select(compilation.GetTypeByMetadataName).FirstOrDefault(t => t != null)).ToList();
                if (root != null && args.All(a => a != null))
                    baseList = " : " + (n > 0 ? root.Construct(args.ToArray()) : root).ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
            }
            sb.AppendLine("    partial class " + cls.Name + baseList + "\n    {");
            var fills = new List<string>();
            foreach (var n in file.Names)
            {
                if (n.Name == cls.Name || !SyntaxFacts.IsValidIdentifier(n.Name.TrimStart('@'))) continue;
                var id = SyntaxFacts.GetKeywordKind(n.Name) != SyntaxKind.None ? "@" + n.Name : n.Name;
                if (declared.Contains(n.Name))
                {
                    // the code-behind declares it: fill it when it is a writable field or property of a reference type
                    var member = cls.GetMembers(n.Name).FirstOrDefault();
                    ITypeSymbol mt = member is IFieldSymbol f && !f.IsReadOnly && !f.IsConst && !f.IsStatic ? f.Type
                        : member is IPropertySymbol p && p.SetMethod != null && !p.IsStatic ? p.Type : null;
                    if (mt != null && mt.IsReferenceType)
                        fills.Add($"            {id} = global::Microsoft.Maui.Controls.Xaml.XamlLoader.FindName<{mt.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat)}>(this, \"{n.Name}\");");
                    continue;
                }
                var type = Candidates(n.Xmlns, n.LocalName).Select(compilation.GetTypeByMetadataName).FirstOrDefault(t => t != null);
                if (type == null || type.IsGenericType || !compilation.IsSymbolAccessibleWithin(type, compilation.Assembly)) continue;
                var tn = type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
                sb.AppendLine($"        private {tn} {id};");
                fills.Add($"            {id} = global::Microsoft.Maui.Controls.Xaml.XamlLoader.FindName<{tn}>(this, \"{n.Name}\");");
                declared.Add(n.Name);
            }
            if (!declared.Contains("InitializeComponent"))
            {
                sb.AppendLine("        private void InitializeComponent()\n        {");
                sb.AppendLine($"            global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof({cls.Name}));");
                foreach (var f in fills) sb.AppendLine(f);
                sb.AppendLine("        }");
            }
            sb.AppendLine("    }");
            if (ns != null) sb.AppendLine("}");
            spc.AddSource(file.ClassName + ".xaml.g.cs", sb.ToString());
        }
    }
}
