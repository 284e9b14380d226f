using Nornetix.CrossCutting.Logging;

namespace Nornetix.CrossCutting.Extensions
{
    public static class ObjectExtensions
    {
        public static T CastTo<T>(this object self) => (T)self;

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
        /// The Name of an INamed object, otherwise its class name.
        /// </summary>
        public static string GetNameOrClassName(this object self) => self is INamed named ? named.Name : self.GetType().Name;
    }
}
