// Stand-in of Android for this project: android.view.LayoutInflater. It reads a layout XML of the
// app's Resources/ and builds the views it names (Android's, AndroidX's, Material's or the app's
// own classes), each from its attributes, so that FindViewById finds them by id.
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly object typesLock = new();
        static Dictionary<string, Type> types;
        static int typesAssemblyCount;

        protected LayoutInflater(Context context) => Context = context;

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => From(context);

        public LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // A missing layout throws InflateException here, while Android's resource lookup
            // throws Resources.NotFoundException.
            var file = ResourceTable.FileOf(resource) ?? throw new InflateException($"Layout file of resource #0x{resource:x} not found under {ResourceTable.Directory}");
            var element = XDocument.Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root);
                return root;
            }

            var view = CreateView(element);
            var attrs = new XmlAttributeSet(element);
            if (root != null && !attachToRoot)
                view.LayoutParameters = root.GenerateLayoutParams(attrs);
            if (view is ViewGroup group)
                InflateChildren(element, group);
            view.OnFinishInflate();
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view, root.GenerateLayoutParams(attrs));
            return root;
        }

        void InflateChildren(XElement parent, ViewGroup group)
        {
            foreach (var element in parent.Elements())
            {
                switch (element.Name.LocalName)
                {
                    // Both tags are skipped. Android asks the parent to take focus for
                    // requestFocus and sets a keyed tag on it for tag.
                    case "requestFocus":
                    case "tag":
                        continue;
                    case "include":
                        var layout = ResourceTable.Resolve((string)element.Attribute("layout"))
                            ?? throw new InflateException("You must specify a valid layout reference in <include />");
                        var index = group.ChildCount;
                        Inflate(layout, group, true);
                        // Only android:id carries over from the include tag, while Android also
                        // applies the tag's layout attributes and visibility to the included view.
                        var id = new XmlAttributeSet(element).GetAttributeResourceValue(XmlAttributeSet.AndroidNs, "id", View.NoId);
                        if (id != View.NoId && group.ChildCount == index + 1)
                            group.GetChildAt(index).Id = id;
                        continue;
                }

                var view = CreateView(element);
                var attrs = new XmlAttributeSet(element);
                if (view is ViewGroup child)
                    InflateChildren(element, child);
                group.AddView(view, group.GenerateLayoutParams(attrs));
                // Called after AddView, while Android finishes inflating a child before adding it
                // to its parent.
                view.OnFinishInflate();
            }
        }

        View CreateView(XElement element)
        {
            var name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            var type = FindType(name) ?? throw new InflateException($"Binary XML: Error inflating class {name}");
            var attrs = new XmlAttributeSet(element);
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null)
                return (View)Invoke(withAttrs, Context, attrs);
            // Falling back to a Context-only constructor goes beyond Android, which requires the
            // (Context, AttributeSet) one.
            var plain = type.GetConstructor(new[] { typeof(Context) })
                ?? throw new InflateException($"Binary XML: Error inflating class {name}: no constructor (Context, IAttributeSet)");
            return (View)Invoke(plain, Context);
        }

        static object Invoke(ConstructorInfo constructor, params object[] args)
        {
            try
            {
                return constructor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException($"Binary XML: Error inflating class {constructor.DeclaringType.Name}", e.InnerException);
            }
        }

        // A Java class name (android.widget.TextView, androidx..., com.google.android.material...)
        // or a managed one, matched without case; a class name alone when it is unique.
        static Type FindType(string name)
        {
            var candidates = name.Contains('.')
                ? new[] { name, name.StartsWith("com.google.android.material.") ? name.Substring("com.".Length) : name }
                : new[] { "android.widget." + name, "android.view." + name, "android.webkit." + name };
            for (var pass = 0; pass < 2; pass++)
            {
                var map = Types(pass == 1);
                foreach (var candidate in candidates)
                    if (map.TryGetValue(candidate.ToLowerInvariant(), out var type))
                        return type;
                // The case-blind lookup and the fallback to a unique bare class name both go
                // beyond Android, which loads a view class only by its exact name.
                if (map.TryGetValue(name.Substring(name.LastIndexOf('.') + 1).ToLowerInvariant(), out var simple) && simple != null)
                    return simple;
            }
            return null;
        }

        static Dictionary<string, Type> Types(bool refresh)
        {
            lock (typesLock)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (types != null && (!refresh || assemblies.Length == typesAssemblyCount))
                    return types;
                var map = new Dictionary<string, Type>();
                foreach (var assembly in assemblies)
                {
                    Type[] defined;
                    try
                    {
                        defined = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        defined = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var type in defined.Where(t => !t.IsAbstract && typeof(View).IsAssignableFrom(t)))
                    {
                        map[type.FullName.Replace('+', '.').ToLowerInvariant()] = type;
                        var simple = type.Name.ToLowerInvariant();
                        map[simple] = map.TryGetValue(simple, out var other) && other != type ? null : type;
                    }
                }
                typesAssemblyCount = assemblies.Length;
                return types = map;
            }
        }
    }
}
