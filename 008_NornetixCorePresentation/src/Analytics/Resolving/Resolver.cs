/*
 * Base for typed resolvers: the public untyped GetScreen casts with as, returns null for null or
 * wrongly typed objects, and otherwise calls the typed override.
 */
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Analytics.Resolving
{
    public abstract class Resolver<T> : IScreenResolver
        where T: class
    {
        protected abstract Infrastructure.Analytics.Screen GetScreen(T obj);

        /// <inheritdoc />
        public Infrastructure.Analytics.Screen GetScreen(object obj)
        {
            var target = obj as T;
            
            if (target == null)
            {
                return null;
            }

            return GetScreen(target);
        }
    }
}
