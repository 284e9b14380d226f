using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.CrossCutting.Extensions
{
    public static class ObjectExtensions
    {
        public static T CastTo<T>(this object self) => (T)self;

        /// <summary>
        /// For Equals overrides: false unless other is a T, else what equals says of the two.
        /// </summary>
        public static bool EqualsGeneric<T>(this T self, object other, Func<T, T, bool> equals) => other is T that && equals(self, that);

        /// <summary>
        /// Adds the object to target and hands it back, so it can be kept inside an expression.
        /// </summary>
        public static T AddInto<T>(this T self, CompositeEnumerable<T> target)
        {
            target.Add(self);
            return self;
        }

        /// <summary>
        /// Whether the value equals any of the values given.
        /// </summary>
        public static bool IsOneOf<T>(this T self, params T[] values) => values.Contains(self);

        /// <summary>
        /// Hands the object out through result as well, so a chain of calls can keep a reference
        /// to it.
        /// </summary>
        public static T As<T>(this T self, out T result)
        {
            result = self;
            return self;
        }

        /// <summary>
        /// Runs modify on the object and hands the object back, so it can be set up inside an
        /// expression.
        /// </summary>
        public static T Make<T>(this T self, Action<T> modify)
        {
            modify(self);
            return self;
        }

        /// <summary>
        /// Runs modify on the object and hands the object back (Make's other name).
        /// </summary>
        public static T With<T>(this T self, Action<T> modify) => self.Make(modify);

        /// <summary>
        /// The Name of an INamed object, otherwise its class name.
        /// </summary>
        public static string GetNameOrClassName(this object self) => self is INamed named ? named.Name : self.GetType().Name;
    }
}
