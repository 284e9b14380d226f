// Stand-in of Ninject for this project, written from its callers: the container's bindings and
// resolution.
using Ninject.Syntax;

namespace Ninject;

public interface IKernel
{
    BindingSyntax<T> Bind<T>();

    BindingSyntax<object> Bind(Type service);

    T Get<T>();

    /// <summary>
    /// Default (null) when nothing is bound to T and T cannot be bound to itself.
    /// </summary>
    T TryGet<T>();

    object Get(Type service);
}
