/*
 * Creates a SimpleInjector container that resolves unregistered concrete classes and skips
 * automatic and lifestyle-mismatch verification. It then applies the module registrations and
 * wraps the container in an IObjectFactory.
 */
using System;
using SimpleInjector;
using Nornetix.CrossCutting;
using Nornetix.Inject.Modules;

namespace Nornetix.Inject
{
    public static class SimpleInjectorObjectFactoryBuilder
    {
        public static IObjectFactory BuildFactory(Action<Container> configure = null)
        {
            var container = new Container
            {
                Options =
                {
                    EnableAutoVerification = false,
                    SuppressLifestyleMismatchVerification = true,
                    ResolveUnregisteredConcreteTypes = true
                }
            };

            CrossCuttingModule.Configure(container);
            CoreModule.Configure(container);
            HttpServicesModule.Configure(container);
            
            // The optional callback runs last, so it can add registrations but cannot replace
            // those above: overriding is not enabled, and a second registration for a service
            // throws.
            configure?.Invoke(container);
            
            return new SimpleInjectorObjectFactory(container);
        }
    }
}
