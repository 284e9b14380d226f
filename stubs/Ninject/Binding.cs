// Stand-in of Ninject for this project, written from its callers: one binding of a service, made
// by the binding syntax and read by the kernel.
using Ninject.Activation;

namespace Ninject;

internal sealed class Binding
{
    public Binding(Type service)
    {
        Service = service;
    }

    /// <summary>
    /// The bound type; an open generic type matches each of its closed types.
    /// </summary>
    public Type Service { get; }

    public Type Implementation { get; set; }

    public Func<IContext, object> Method { get; set; }

    public bool Singleton { get; set; }

    /// <summary>
    /// Singleton instances by the type asked for, so each closed type of an open generic binding
    /// has its own.
    /// </summary>
    public Dictionary<Type, object> Instances { get; } = new();
}
