/*
 * Checks, without running WPF, that XAML bindings name real properties. Every C# source under
 * three project folders is scanned with regular expressions to build a property set and a
 * base-type list for each type. App.xaml's implicit DataTemplates give each view its view model.
 * Check then walks each view's element tree, carrying the current binding type down to the
 * children. It looks up each binding's first path segment among the members of that type and all
 * of its bases. All lookups use short type names, so types that share a name in different
 * namespaces are merged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Administrator.Views.Tests
{
    /// <summary>
    /// WPF does not run here, so a wrong binding name would break a screen silently: these tests read
    /// the views' XAML and the view models' sources and check that they agree.
    /// </summary>
    public class ViewBindingTests
    {
        /// <summary>
        /// XAML namespace of x:Class, used to key Views.
        /// </summary>
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        /// <summary>
        /// Design-time namespace of d:DataContext, read by Check.
        /// </summary>
        static readonly XNamespace D = "http://schemas.microsoft.com/expression/blend/2008";
        /// <summary>
        /// Static fields initialise in textual order, so Root must stay above Src, App and Views,
        /// which read it.
        /// </summary>
        static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        static readonly string Src = Path.Combine(Root, "012_PelrenorLicensingAdministrator", "src");
        static readonly XDocument App = XDocument.Load(Path.Combine(Src, "App.xaml"));
        /// <summary>
        /// Views are keyed by the short name of x:Class. Two views with the same class name, or one
        /// without x:Class, make this initializer throw, and then every test in the class fails.
        /// </summary>
        static readonly Dictionary<string, XDocument> Views = Directory.GetFiles(Path.Combine(Src, "Views"), "*.xaml")
            .Select(f => XDocument.Load(f)).ToDictionary(x => ShortName((string)x.Root.Attribute(X + "Class")));
        /// <summary>
        /// Maps a short type name to the names of the properties found in that type's body.
        /// </summary>
        static readonly Dictionary<string, HashSet<string>> Properties = new Dictionary<string, HashSet<string>>();
        /// <summary>
        /// Maps a short type name to the short names of its base class and interfaces, with generic
        /// arguments and namespace prefixes removed.
        /// </summary>
        static readonly Dictionary<string, HashSet<string>> Bases = new Dictionary<string, HashSet<string>>();

        static ViewBindingTests()
        {
            // Each property is counted to the type declared last before it in its file.
            var declaration = new Regex(@"\b(?:class|interface)\s+(\w+)(?:<[^>]*>)?\s*(?::\s*([^{]+?))?\s*(?:where\s[^{]*)?\{");
            // Group 1 is a name followed by a brace and a get or set accessor, optionally with an
            // access modifier. "public int Port { get; set; }" yields Port. Methods never match,
            // because a parenthesis follows their name.
            var property = new Regex(@"\b(\w+)\s*\{\s*(?:(?:private|protected|internal)\s+)?[gs]et\b");
            // Only these three projects are scanned. Members of types declared anywhere else are
            // unknown, so bindings to them are reported.
            var folders = new[] { "001_PelrenorApplicationFramework", "012_PelrenorLicensingAdministrator", "013_PelrenorLicensing" };
            foreach (var file in folders.SelectMany(f => Directory.GetFiles(Path.Combine(Root, f, "src"), "*.cs", SearchOption.AllDirectories)))
            {
                var text = File.ReadAllText(file);
                var types = declaration.Matches(text).Cast<Match>().ToList();
                foreach (var type in types)
                {
                    // Each base name is cut at its first '<', trimmed, and reduced to its last
                    // dotted segment. So "Support.ViewModelBase" and "ViewModelBase<T>" both
                    // become ViewModelBase. A type with no base list adds an empty name, which
                    // resolves to no members.
                    Get(Bases, type.Groups[1].Value).UnionWith(type.Groups[2].Value.Split(',')
                        .Select(b => Regex.Replace(b, "<.*", "").Trim().Split('.').Last()));
                    // Registers every declared type even when it has no properties. The template
                    // test's ContainsKey check depends on this.
                    Get(Properties, type.Groups[1].Value);
                }
                foreach (Match p in property.Matches(text))
                {
                    // Matches come in text order, so the last declaration before the property is
                    // its owner. A property that appears before any declaration is dropped.
                    var owner = types.LastOrDefault(t => t.Index < p.Index);
                    if (owner != null) Get(Properties, owner.Groups[1].Value).Add(p.Groups[1].Value);
                }
            }
        }

        [Fact]
        public void EveryBindingNamesAPropertyOfTheViewModelItsDataTemplateGivesIt()
        {
            // Maps view name to view model name, reversing the pairs from Templates. A view used
            // by two templates makes ToDictionary throw.
            var viewModels = Templates().ToDictionary(t => t.Item2, t => t.Item1);
            var errors = new List<string>();
            foreach (var view in Views)
            {
                string viewModel;
                // A view with no template keeps a null context unless its own XAML sets a DataType
                // or d:DataContext. Any binding outside such a typed element is then reported.
                viewModels.TryGetValue(view.Key, out viewModel);
                Check(view.Key, view.Value.Root, viewModel, errors);
            }
            // App.xaml has no view model of its own, so its bindings pass only inside a DataType.
            Check("App", App.Root, null, errors);
            Assert.True(errors.Count == 0, string.Join(Environment.NewLine, errors));
        }

        [Fact]
        public void EveryDataTemplateMapsAViewModelToAViewThatExists()
        {
            var templates = Templates().ToList();
            // The template count is pinned at 10, so this fails whenever App.xaml gains or loses a
            // DataTemplate.
            Assert.Equal(10, templates.Count);
            foreach (var template in templates)
            {
                Assert.True(Views.ContainsKey(template.Item2), template.Item2 + " has no XAML");
                Assert.True(Properties.ContainsKey(template.Item1), template.Item1 + " is not declared");
            }
        }

        /// <summary>The implicit templates of App.xaml: (view model, view).</summary>
        static IEnumerable<Tuple<string, string>> Templates()
        {
            // Only direct children of Application.Resources count. The view is the one child
            // element whose name has no dot, which skips property elements such as
            // DataTemplate.Resources. Single throws unless there is exactly one such child.
            return App.Root.Descendants().Where(e => e.Attribute("DataType") != null && e.Parent.Name.LocalName == "Application.Resources")
                .Select(e => Tuple.Create(TypeName((string)e.Attribute("DataType")),
                    e.Elements().Single(c => !c.Name.LocalName.Contains(".")).Name.LocalName));
        }

        /// <summary>
        /// Checks the bindings of an element and its children. A DataType, or a design-time
        /// d:DataContext where a style's items get their own data, sets the type they bind to.
        /// </summary>
        static void Check(string file, XElement element, string context, List<string> errors)
        {
            // DataType wins over d:DataContext when an element has both. The new context also
            // holds for all descendants through the recursive call below.
            var type = element.Attribute("DataType") ?? element.Attribute(D + "DataContext");
            if (type != null) context = TypeName((string)type);

            var paths = element.Attributes().Where(a => ((string)a).StartsWith("{Binding")).Select(a => BindingPath((string)a));
            // A Binding written as an element contributes its Path attribute. When that attribute
            // is absent the path is null and is filtered out.
            if (element.Name.LocalName == "Binding" && element.Attribute("ElementName") == null && element.Attribute("RelativeSource") == null)
                paths = paths.Concat(new[] { (string)element.Attribute("Path") });

            // An empty path binds the whole data context, and a path starting with '(' is an
            // attached property, so neither is looked up.
            foreach (var path in paths.Where(p => !string.IsNullOrEmpty(p) && !p.StartsWith("(")))
            {
                // Only the first segment is checked: "Details[0].Name" checks Details.
                var name = path.Split('.', '[')[0];
                if (context == null || !Members(context).Contains(name))
                    errors.Add(string.Format("{0}: {1} is not a property of {2}", file, name, context ?? "a view model"));
            }
            foreach (var child in element.Elements()) Check(file, child, context, errors);
        }

        /// <summary>The path of a {Binding ...} extension; null where it binds to an element or a source.</summary>
        static string BindingPath(string binding)
        {
            var parts = new List<string>();
            int depth = 0, start = "{Binding".Length;
            // Scans from just after "{Binding" up to, but not including, the closing brace. It
            // splits only at commas outside nested braces, so "Converter={StaticResource c}" stays
            // one part.
            for (int i = start; i < binding.Length - 1; i++)
            {
                if (binding[i] == '{') depth++;
                if (binding[i] == '}') depth--;
                if (binding[i] == ',' && depth == 0) { parts.Add(binding.Substring(start, i - start).Trim()); start = i + 1; }
            }
            // The last part runs up to the final brace. "{Binding}" gives one empty part and so an
            // empty path.
            parts.Add(binding.Substring(start, binding.Length - 1 - start).Trim());
            // Bindings to another element or to an explicit source are not resolved against the
            // data context, so returning null makes Check skip them.
            if (parts.Any(p => p.StartsWith("ElementName=") || p.StartsWith("RelativeSource=") || p.StartsWith("Source="))) return null;
            // The path is the first positional part or the Path= part. "{Binding Items,
            // Mode=OneWay}" gives Items, and a binding whose only named parts are other than Path
            // gives null.
            return parts.Where(p => !p.Contains("=") || p.StartsWith("Path=")).Select(p => p.Replace("Path=", "")).FirstOrDefault();
        }

        static HashSet<string> Members(string type)
        {
            // Copies the declared set, so the unions below do not add base members into
            // Properties.
            var members = new HashSet<string>(Get(Properties, type));
            // Recurses into each base, skipping a type that names itself as its base. Unknown
            // names give empty sets.
            foreach (var b in Get(Bases, type).Where(b => b != type)) members.UnionWith(Members(b));
            return members;
        }

        static HashSet<string> Get(Dictionary<string, HashSet<string>> map, string key)
        {
            HashSet<string> set;
            // Get-or-add: a missing key is stored with a new empty set, so later lookups of that
            // name see the same set.
            if (!map.TryGetValue(key, out set)) map[key] = set = new HashSet<string>();
            return set;
        }

        /// <summary>"{x:Type vm:FeatureViewModel}" or "{d:DesignInstance vm:FeatureViewModel}" gives FeatureViewModel.</summary>
        static string TypeName(string markup)
        {
            // After trimming the braces, the last space-separated token is taken, then the text
            // after its last ':' or '='. So "{d:DesignInstance Type=vm:Foo}" and a plain "vm:Foo"
            // both give Foo.
            return markup.Trim('{', '}').Split(' ').Last().Split(':', '=').Last();
        }

        /// <summary>
        /// Returns the text after the last dot; a name without dots is returned whole.
        /// </summary>
        static string ShortName(string name)
        {
            return name.Split('.').Last();
        }

        /// <summary>
        /// Walks up the parent folders from the test binaries until one holds Pelrenor.sln. The
        /// trailing separator is trimmed because GetDirectoryName of a path ending in one returns
        /// that same folder. If no solution file exists up to the root, GetDirectoryName returns
        /// null and Path.Combine throws.
        /// </summary>
        static string FindRoot(string folder)
        {
            while (!File.Exists(Path.Combine(folder, "Pelrenor.sln"))) folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            return folder;
        }
    }
}
