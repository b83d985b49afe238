// The device's view of the app's resources: the generated Resource class (ids by name and back) and the files under Resources/ (layouts, menus, values).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;

namespace AndroidDevice
{
    /// <summary>
    /// Builds name-to-id tables by reflecting over the app's nested Resource classes, keeping an
    /// exact-case map and a case-folded map per kind (the folded one stored under the kind name
    /// plus "~"), and reads string and color entries from the values XML files. Lookups by id go
    /// back through the names table, and layout and menu files are found by matching that name to a
    /// file in the folder, ignoring case.
    /// </summary>
    sealed class ResourceMap
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public static readonly ResourceMap Empty = new ResourceMap();

        readonly Dictionary<string, Dictionary<string, int>> byKind = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<int, (string Kind, string Name)> names = new Dictionary<int, (string, string)>();
        readonly Dictionary<string, string> strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> colors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly string dir;
        int nextId = 0x7f990000;

        ResourceMap() { }

        public ResourceMap(Assembly app, string dir)
        {
            this.dir = dir;
            var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.FullName.EndsWith(".Resource") && t.GetNestedTypes().Length > 0)
                ?? app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Length > 0);
            if (resource != null)
                foreach (var kind in resource.GetNestedTypes())
                {
                    var map = new Dictionary<string, int>(StringComparer.Ordinal);
                    var folded = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    byKind[kind.Name] = map;
                    byKind[kind.Name + "~"] = folded;
                    foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        int value = (int)f.GetValue(null);
                        map[f.Name] = value;
                        folded.TryAdd(f.Name, value);
                        // When two fields share a value, the first one reflected keeps the reverse
                        // name, so NameOf and the file lookups use that name.
                        if (!names.ContainsKey(value))
                            names[value] = (kind.Name, f.Name);
                    }
                }
            var values = Path.Combine(dir, "values");
            if (Directory.Exists(values))
                foreach (var file in Directory.GetFiles(values, "*.xml"))
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var name = (string)e.Attribute("name");
                        if (name == null)
                            continue;
                        if (e.Name.LocalName == "string")
                            strings[name] = Unescape(e.Value);
                        else if (e.Name.LocalName == "color")
                            colors[name] = e.Value.Trim();
                    }
        }

        /// <summary>The value of Resource.{kind}.{name}: the exact name, else one differing only in case; -1 when there is none.</summary>
        public int Find(string kind, string name) =>
            byKind.TryGetValue(kind, out var map) && map.TryGetValue(name, out var v) ? v
            : byKind.TryGetValue(kind + "~", out var folded) && folded.TryGetValue(name, out v) ? v : -1;

        /// <summary>An id for a name the Resource class lacks, stable for the run.</summary>
        public int IdFor(string name)
        {
            int id = Find("Id", name);
            if (id != -1)
                return id;
            if (!byKind.TryGetValue("Id", out var map))
                byKind["Id"] = map = new Dictionary<string, int>(StringComparer.Ordinal);
            map[name] = id = nextId++;
            names[id] = ("Id", name);
            return id;
        }

        public string NameOf(int id) => names.TryGetValue(id, out var n) ? n.Name : id == Device.HomeId ? "home" : "0x" + id.ToString("x");

        public string LayoutFile(int id) => File(id, "layout");

        public string MenuFile(int id) => File(id, "menu");

        string File(int id, string folder)
        {
            if (!names.TryGetValue(id, out var n))
                throw new InvalidOperationException("no " + folder + " resource 0x" + id.ToString("x"));
            var path = Path.Combine(dir ?? "", folder);
            var file = Directory.Exists(path) ? Directory.GetFiles(path, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), n.Name, StringComparison.OrdinalIgnoreCase)) : null;
            return file ?? throw new FileNotFoundException("no file for Resource." + n.Kind + "." + n.Name + " in " + path);
        }

        public string GetString(int id) => strings.TryGetValue(NameOf(id), out var s) ? s : throw new InvalidOperationException("no string resource " + NameOf(id));

        public Color GetColor(int id) => colors.TryGetValue(NameOf(id), out var c) ? ParseColor(c) : throw new InvalidOperationException("no color resource " + NameOf(id));

        Color ParseColor(string value) => value.StartsWith("@color/") && colors.TryGetValue(value.Substring(7), out var c) ? ParseColor(c) : Color.ParseColor(value);

        /// <summary>An attribute's text: @string/x from values, else the literal.</summary>
        public string Text(string value)
        {
            if (value == null)
                return null;
            if (value.StartsWith("@string/"))
                return strings.TryGetValue(value.Substring(8), out var s) ? s : value;
            return Unescape(value);
        }

        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
    }
}
