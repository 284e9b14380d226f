// Stand-in of Android for this project: Java.Interop's TypeManager, the map of Java type names to
// managed types that bindings register.
namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly List<(string[] Packages, Converter<string, Type>[] Lookups)> registrations = new();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (registrations)
                registrations.Add((packages, lookups));
        }

        // mappings holds pairs: a Java type name, then the managed type's assembly-qualified name.
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            for (var i = 0; i + 1 < mappings.Length; i += 2)
                if (mappings[i] == javaType)
                    return mappings[i + 1];
            return null;
        }
    }
}
