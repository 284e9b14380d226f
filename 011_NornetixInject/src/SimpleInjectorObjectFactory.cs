/*
 * Exposes a SimpleInjector container through IObjectFactory. Each call passes the requested type
 * straight to the container and casts the result, so lifestyles and registrations come entirely
 * from how the container was configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleInjector;
using Nornetix.CrossCutting;

namespace Nornetix.Inject
{
    /// <summary>
    /// A simple implementation of the IObjectFactory
    /// </summary>
    public class SimpleInjectorObjectFactory : IObjectFactory
    {
        private readonly Container container;

        public SimpleInjectorObjectFactory(Container container)
        {
            this.container = container;
        }

        public Container Container => container;

        #region IObjectFactory

        public T Get<T>()
        {
            return (T)container.GetInstance(typeof(T));
        }

        public object Get(Type type)
        {
            return container.GetInstance(type);
        }

        public IEnumerable<T> GetAll<T>()
        {
            return container.GetAllInstances(typeof(T)).Cast<T>();
        }

        public IEnumerable<object> GetAll(Type type)
        {
            return container.GetAllInstances(type);
        }

        public T TryGet<T>()
        {
            try
            {
                return (T)container.GetInstance(typeof(T));
            }
            catch (ActivationException)
            {
                // A type the container cannot build comes back as default, which is null for
                // reference types. Exceptions of any other type still propagate.
                return default;
            }
        }

        #endregion IObjectFactory
    }
}
