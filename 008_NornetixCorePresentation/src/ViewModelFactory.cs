/*
 * Static entry point that builds view models through an injected IObjectFactory. Init must run
 * first, because Create and Instance work through the implementation it stores. Each Create
 * resolves the instance from the object factory, then optionally runs an init delegate or passes
 * parameters to Initialize.
 */
using System;

using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation
{
    public static class ViewModelFactory
    {
        public static void Init(IObjectFactory objectFactory)
        {
            Instance = new ViewModelFactoryImpl(objectFactory);
        }

        public static T Create<T>() where T : ViewModel
        {
            return Instance.Create<T>();
        }

        public static T Create<T>(Action<T> init) where T : ViewModel
        {
            return Instance.Create(init);
        }

        /// <summary>
        /// Null until Init runs, so calling Create before that throws NullReferenceException.
        /// </summary>
        public static IViewModelFactory Instance { get; private set; }

        private class ViewModelFactoryImpl : IViewModelFactory
        {
            private readonly IObjectFactory _factory;

            public ViewModelFactoryImpl(IObjectFactory factory)
            {
                _factory = factory;
            }

            T IViewModelFactory.Create<T>()
            {
                return _factory.Get<T>();
            }

            T IViewModelFactory.Create<T>(Action<T> init)
            {
                var result = _factory.Get<T>();
                // If init throws, the exception propagates and the instance is not returned.
                init(result);
                return result;
            }

            T IViewModelFactory.Create<T>(object parameters)
            {
                var vm = _factory.Get<T>();
                vm.Initialize(parameters);
                return vm;
            }

            public ViewModel Create(Type type)
            {
                return (ViewModel) _factory.Get(type);
            }

            ViewModel IViewModelFactory.Create(Type type, object parameters)
            {
                var vm = (ViewModel) _factory.Get(type);
                // Only view models implementing IHasInitializer receive the parameters; others
                // ignore them. A type that is not a ViewModel fails in the cast above.
                var hasInitializer = vm as IHasInitializer;
                if (hasInitializer != null)
                {
                    hasInitializer.Initialize(parameters);
                }
                return vm;
            }
        }
    }
}
