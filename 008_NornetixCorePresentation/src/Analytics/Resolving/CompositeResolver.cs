/*
 * Sends screen resolution to a resolver chosen by the exact runtime type of the object. Lookups
 * use obj.GetType() with no base-type or interface fallback, so a subclass of a registered type
 * resolves to null. Registering the same type twice replaces the earlier resolver.
 */
using System;
using System.Collections.Generic;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Analytics.Resolving
{
    public class CompositeResolver : IScreenResolver
    {
        private readonly IDictionary<Type, IScreenResolver> _resolvers =
            new Dictionary<Type, IScreenResolver>();

        public void Register(Type type, IScreenResolver resolver)
        {
            _resolvers[type] = resolver;
        }

        public void Register(Type type, string name)
        {
            Register(type, new SimpleResolver(name));
        }

        public void Register<T>(Func<T, Screen> resolve)
            where T: class
        {
            Register(typeof(T), new DelegateResolver<T>(resolve));
        }

        /// <inheritdoc />
        public Screen GetScreen(object obj)
        {
            IScreenResolver resolver;
            // obj must be non-null, since GetType is called on it.
            if (!_resolvers.TryGetValue(obj.GetType(), out resolver))
            {
                return null;
            }

            return resolver.GetScreen(obj);
        }
    }
}
