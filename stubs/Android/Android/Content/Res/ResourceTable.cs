// Stand-in of Android for this project: the app's compiled resources. The ids come from the
// resource class the resource step generated (found by its ResourceDesigner attribute); the files
// and values from the Resources/ folder that step copies beside the app.
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Android.Util;

namespace Android.Content.Res
{
    internal static class ResourceTable
    {
        // Android resource type -> class of the generated resource class.
        static readonly Dictionary<string, string> Classes = new()
        {
            ["anim"] = "Animation", ["animator"] = "Animator", ["array"] = "Array", ["attr"] = "Attribute",
            ["bool"] = "Boolean", ["color"] = "Color", ["dimen"] = "Dimension", ["drawable"] = "Drawable",
            ["font"] = "Font", ["id"] = "Id", ["integer"] = "Integer", ["interpolator"] = "Interpolator",
            ["layout"] = "Layout", ["menu"] = "Menu", ["mipmap"] = "Mipmap", ["plurals"] = "Plurals",
            ["raw"] = "Raw", ["string"] = "String", ["style"] = "Style", ["xml"] = "Xml",
        };

        static readonly Lazy<Table> table = new(Load);

        sealed class Table
        {
            public readonly Dictionary<int, (string Type, string Name)> Names = new();
            public readonly Dictionary<(string Type, string Name), int> Ids = new();
            public readonly Dictionary<(string Type, string Name), XElement> Values = new();
        }

        public static string Directory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static (string Type, string Name)? NameOf(int id)
            => table.Value.Names.TryGetValue(id, out var name) ? name : null;

        public static int? IdOf(string type, string name)
            => table.Value.Ids.TryGetValue((type, name), out var id) ? id : null;

        // "@+id/x", "@id/x", "@string/x", "@android:id/x" -> the resource's id.
        public static int? Resolve(string reference)
        {
            var (type, name, framework) = Parse(reference);
            if (type == null)
                return null;
            if (framework)
                return typeof(Android.Resource).GetNestedType(Classes.GetValueOrDefault(type) ?? "")
                    ?.GetField(Pascal(name))?.GetValue(null) as int?;
            return IdOf(type, name);
        }

        // The file of a file resource (a layout, drawable, menu...), from any qualified folder.
        public static string FileOf(int id)
        {
            var name = NameOf(id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            if (!System.IO.Directory.Exists(Directory))
                return null;
            // Takes the first folder of the type in the order the file system lists them, so
            // drawable-hdpi may win over drawable; Android picks the folder that best fits the
            // device's configuration.
            return System.IO.Directory.GetDirectories(Directory)
                .Where(d => Path.GetFileName(d).Split('-')[0] == name.Type)
                .SelectMany(System.IO.Directory.GetFiles)
                .FirstOrDefault(f => Path.GetFileName(f).Split('.')[0] == name.Name);
        }

        public static XElement ValueOf(int id)
        {
            var name = NameOf(id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            return table.Value.Values.TryGetValue(name, out var value) ? value
                : throw new Resources.NotFoundException($"Resource ID #0x{id:x} ({name.Type}/{name.Name}) has no value");
        }

        // A literal, or the text a reference stands for (followed through references).
        public static string Value(string text)
        {
            for (var depth = 0; text != null && text.StartsWith("@") && depth < 10; depth++)
            {
                var (type, name, _) = Parse(text);
                text = type != null && table.Value.Values.TryGetValue((type, name), out var value) ? value.Value : null;
            }
            return text;
        }

        // "16dp", "14sp", "2px" -> pixels.
        public static float Dimension(string text, DisplayMetrics metrics)
        {
            text = Value(text)?.Trim();
            if (string.IsNullOrEmpty(text))
                return 0;
            // A theme reference such as ?attr/x is not followed here: the number part comes out
            // empty and float.Parse throws, where Android looks the value up in the theme.
            var unit = new string(text.SkipWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var number = float.Parse(text.Substring(0, text.Length - unit.Length), CultureInfo.InvariantCulture);
            // Only dp, dip and sp are scaled; any other unit, pt, in and mm among them, is read as
            // plain pixels, where Android converts those by the screen's dpi.
            return unit switch
            {
                "dp" or "dip" => number * metrics.Density,
                "sp" => number * metrics.ScaledDensity,
                _ => number,
            };
        }

        static (string Type, string Name, bool Framework) Parse(string reference)
        {
            if (reference == null || !reference.StartsWith("@"))
                return default;
            var framework = reference.StartsWith("@android:") || reference.StartsWith("@+android:");
            var body = reference.TrimStart('@', '+');
            if (framework)
                body = body.Substring("android:".Length);
            var slash = body.IndexOf('/');
            return slash < 0 ? default : (body.Substring(0, slash), body.Substring(slash + 1), framework);
        }

        static string Pascal(string name)
            => string.Concat(name.Split('_').Where(p => p.Length > 0).Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)));

        static Table Load()
        {
            var result = new Table();
            var designer = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>() is { IsApplication: true } attribute ? a.GetType(attribute.FullName) : null)
                .FirstOrDefault(t => t != null);
            if (designer != null)
            {
                foreach (var (type, cls) in Classes)
                {
                    var nested = designer.GetNestedType(cls);
                    if (nested == null)
                        continue;
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                    {
                        var id = (int)field.GetRawConstantValue();
                        result.Names[id] = (type, field.Name);
                        result.Ids[(type, field.Name)] = id;
                    }
                }
            }

            // Default values only (values/, not values-xx/), as on a device with no qualifiers.
            var values = Path.Combine(Directory, "values");
            if (System.IO.Directory.Exists(values))
            {
                foreach (var file in System.IO.Directory.GetFiles(values, "*.xml"))
                {
                    foreach (var element in XDocument.Load(file).Root.Elements())
                    {
                        var name = (string)element.Attribute("name");
                        var type = element.Name.LocalName switch
                        {
                            "item" => (string)element.Attribute("type"),
                            "string-array" or "integer-array" => "array",
                            var kind => kind,
                        };
                        if (name != null && type != null)
                            result.Values[(type, name.Replace('.', '_'))] = element;
                    }
                }
            }
            return result;
        }
    }
}
