/*
 * Exposes a Ninject kernel through the app's IObjectFactory and builds that kernel from the three
 * standard modules plus any modules passed in. Every call forwards to the kernel, so object
 * lifetimes follow the module bindings.
 */
using System;
using Nornetix.CrossCutting;
using Nornetix.Ninject.Modules;
using Ninject;
using Ninject.Modules;
using Ninject.Syntax;

namespace Nornetix.Ninject
{
    public class NinjectObjectFactory : IObjectFactory
    {
        private readonly IKernel _kernel;

        public NinjectObjectFactory(IKernel kernel)
        {
            this._kernel = kernel;
        }

        public T Get<T>()
        {
            return _kernel.Get<T>();
        }

        public T TryGet<T>()
        {
            // Returns default instead of throwing when no binding can supply T.
            return _kernel.TryGet<T>();
        }

        public object Get(Type type)
        {
            return _kernel.Get(type);
        }

        public System.Collections.Generic.IEnumerable<T> GetAll<T>()
        {
            // Asking for T[] makes Ninject return one instance per binding of T, for example every
            // IAppLinkHandler binding.
            return _kernel.Get<T[]>();
        }

        public System.Collections.Generic.IEnumerable<object> GetAll(Type type)
        {
            // Builds the array type at runtime, for example IAppLinkHandler[]. The cast relies on
            // array covariance, so the type must be a reference type.
            return (System.Collections.Generic.IEnumerable<object>)_kernel.Get(type.MakeArrayType());
        }
    }

    public static class NinjectObjectFactoryBuilder
    {
        public static IObjectFactory BuildFactory(params NinjectModule[] modules)
        {
            var plugins = new System.Collections.Generic.List<INinjectModule>
            {
                new CrossCuttingNinjectModule(), 
                new CoreNinjectModule(), 
                new HttpServicesNinjectModule()
            };
            // Caller modules load after the standard three, and Ninject adds their bindings
            // alongside earlier ones rather than replacing them.
            plugins.AddRange(modules);
            return new NinjectObjectFactory(new StandardKernel(plugins.ToArray()));
        }
    }
}
