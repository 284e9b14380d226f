/*
 * Adapts a Func<T, Screen> into a resolver for one class type; the base class filters out objects
 * of other types, so the delegate never receives null.
 */
using System;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Analytics.Resolving
{
    public class DelegateResolver<T> : Resolver<T>
        where T: class
    {
        private readonly Func<T, Screen> _resolve;

        public DelegateResolver(Func<T, Screen> resolve)
        {
            _resolve = resolve;
        }

        /// <inheritdoc />
        protected override Screen GetScreen(T obj)
        {
            if (obj == null)
            {
                return null;
            }
            return _resolve(obj);
        }
    }
}
