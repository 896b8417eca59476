// Stand-in for what Android's package manager reads from the installed package (no Mono.Android counterpart):
// the app's assemblies and their manifest attributes, the generated Resource class, Resources/ (layouts, values)
// and Properties/AndroidManifest.xml found next to the app assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Host
{
    internal static class AppModel
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly object gate = new object();
        static Type resourceClass;
        static bool resourceSearched;
        static Dictionary<string, string> strings, colors;
        static XElement manifest;

        /// <summary>Loads the app assembly and the project assemblies it references (recursively).</summary>
        internal static void Load(Assembly app)
        {
            var seen = new HashSet<string>();
            var todo = new Stack<Assembly>();
            todo.Push(app);
            while (todo.Count > 0)
            {
                var a = todo.Pop();
                if (!seen.Add(a.FullName))
                    continue;
                foreach (var r in a.GetReferencedAssemblies())
                {
                    if (IsFramework(r.Name))
                        continue;
                    try { todo.Push(Assembly.Load(r)); }
                    catch (Exception) { }
                }
            }
            lock (gate)
                resourceSearched = false;
            lock (names)
                names.Clear();
        }

        static bool IsFramework(string name)
        {
            return name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
                || name == "netstandard" || name == "mscorlib" || name == "Mono.Android";
        }

        /// <summary>Loaded assemblies that build on Mono.Android (the app's own parts).</summary>
        internal static IEnumerable<Assembly> Assemblies
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetName().Name != "Mono.Android"
                    && a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android"));
            }
        }

        internal static IEnumerable<Type> Types
        {
            get
            {
                foreach (var a in Assemblies)
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                        yield return t;
                }
            }
        }

        internal static IEnumerable<Type> TypesWith<TAttr>() where TAttr : Attribute
        {
            return Types.Where(t => t.IsClass && !t.IsAbstract && t.GetCustomAttribute<TAttr>(false) != null);
        }

        internal static Type FindType(string fullName)
        {
            foreach (var a in Assemblies)
            {
                var t = a.GetType(fullName, false);
                if (t != null)
                    return t;
            }
            return null;
        }

        /// <summary>The app's generated Resource class, named by [assembly: ResourceDesigner(..., IsApplication=true)].</summary>
        internal static Type ResourceClass
        {
            get
            {
                lock (gate)
                {
                    if (!resourceSearched)
                    {
                        resourceSearched = true;
                        resourceClass = null;
                        foreach (var a in Assemblies)
                        {
                            var attr = a.GetCustomAttribute<ResourceDesignerAttribute>();
                            if (attr == null)
                                continue;
                            var t = a.GetType(attr.FullName, false);
                            if (t != null && (resourceClass == null || attr.IsApplication))
                                resourceClass = t;
                        }
                    }
                    return resourceClass;
                }
            }
        }

        static IEnumerable<FieldInfo> ResourceFields(string kind)
        {
            var nested = ResourceClass?.GetNestedType(kind);
            return nested == null ? Enumerable.Empty<FieldInfo>()
                : nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int));
        }

        static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();

        /// <summary>The field name of Resource.&lt;kind&gt; holding the id, or null.</summary>
        internal static string ResourceName(string kind, int id)
        {
            Dictionary<int, string> map;
            lock (names)
            {
                if (!names.TryGetValue(kind, out map))
                {
                    map = new Dictionary<int, string>();
                    foreach (var f in ResourceFields(kind))
                        map.TryAdd((int)f.GetValue(null), f.Name);
                    names[kind] = map;
                }
            }
            string name;
            return map.TryGetValue(id, out name) ? name : null;
        }

        internal static int? ResourceId(string kind, string name)
        {
            var f = ResourceClass?.GetNestedType(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return f != null && f.FieldType == typeof(int) ? (int)f.GetValue(null) : (int?)null;
        }

        /// <summary>Where the app's Resources/ and Properties/ were copied: the base directory, else next to the Resource class.</summary>
        internal static string FindFile(params string[] parts)
        {
            var dirs = new List<string> { AppContext.BaseDirectory };
            var loc = ResourceClass?.Assembly.Location;
            if (!string.IsNullOrEmpty(loc))
                dirs.Add(Path.GetDirectoryName(loc));
            foreach (var d in dirs)
            {
                var p = Path.Combine(new[] { d }.Concat(parts).ToArray());
                if (File.Exists(p) || Directory.Exists(p))
                    return p;
            }
            return null;
        }

        internal static XElement Layout(int id)
        {
            var name = ResourceName("Layout", id);
            if (name == null)
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            return LayoutByName(name);
        }

        internal static XElement LayoutByName(string name)
        {
            // Only Resources/layout is searched, so qualified folders such as layout-land, which
            // Android chooses by device configuration, are never used here.
            var path = FindFile("Resources", "layout", name + ".xml");
            if (path == null)
                throw new Android.Content.Res.Resources.NotFoundException("layout/" + name + ".xml");
            return XDocument.Load(path).Root;
        }

        static void LoadValues()
        {
            lock (gate)
            {
                if (strings != null)
                    return;
                var s = new Dictionary<string, string>();
                var c = new Dictionary<string, string>();
                // Only the unqualified values folder is read, whereas Android would also choose
                // among qualified folders such as values-de by locale and configuration.
                var dir = FindFile("Resources", "values");
                if (dir != null)
                    foreach (var file in Directory.GetFiles(dir, "*.xml"))
                        foreach (var e in XDocument.Load(file).Root.Elements())
                        {
                            var name = (string)e.Attribute("name");
                            if (name == null)
                                continue;
                            if (e.Name.LocalName == "string")
                                s[name] = e.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
                            else if (e.Name.LocalName == "color")
                                c[name] = e.Value.Trim();
                        }
                strings = s;
                colors = c;
            }
        }

        internal static string StringValue(string name)
        {
            LoadValues();
            string v;
            return strings.TryGetValue(name, out v) ? v : null;
        }

        /// <summary>#RGB, #ARGB, #RRGGBB or #AARRGGBB (or @color/x) as an ARGB int.</summary>
        internal static int? ColorValue(string name)
        {
            LoadValues();
            string v;
            for (int depth = 0; colors.TryGetValue(name, out v) && depth < 8; depth++)
            {
                if (v.StartsWith("@color/"))
                {
                    name = v.Substring(7);
                    continue;
                }
                var hex = v.TrimStart('#');
                if (hex.Length <= 4)
                    hex = string.Concat(hex.Select(ch => new string(ch, 2)));
                if (hex.Length == 6)
                    hex = "ff" + hex;
                return unchecked((int)Convert.ToUInt32(hex, 16));
            }
            return null;
        }

        /// <summary>"@string/x" resolved, "@+id/x" and others kept as written.</summary>
        internal static string ResolveText(string value)
        {
            if (value != null && value.StartsWith("@string/"))
                return StringValue(value.Substring(8)) ?? value;
            return value;
        }

        static XElement Manifest
        {
            get
            {
                lock (gate)
                {
                    if (manifest == null)
                    {
                        var path = FindFile("Properties", "AndroidManifest.xml");
                        manifest = path == null ? new XElement("manifest") : XDocument.Load(path).Root;
                    }
                    return manifest;
                }
            }
        }

        internal static string PackageName { get { return (string)Manifest.Attribute("package") ?? "com.solredex.androidmain"; } }

        internal static int VersionCode
        {
            get
            {
                int v;
                return int.TryParse((string)Manifest.Attribute(AndroidNs + "versionCode"), out v) ? v : 1;
            }
        }

        internal static string VersionName { get { return (string)Manifest.Attribute(AndroidNs + "versionName") ?? "1.0"; } }
    }
}
