using Nornetix.CrossCutting.Logging;

namespace Nornetix.CrossCutting.Extensions
{
    public static class ObjectExtensions
    {
        public static T CastTo<T>(this object self) => (T)self;

        /// <summary>
        /// The Name of an INamed object, otherwise its class name.
        /// </summary>
        public static string GetNameOrClassName(this object self) => self is INamed named ? named.Name : self.GetType().Name;
    }
}
