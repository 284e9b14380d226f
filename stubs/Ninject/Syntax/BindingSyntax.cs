// Stand-in of Ninject for this project, written from its callers: the fluent syntax that says what
// a binding gives and whether it is a singleton.
using Ninject.Activation;

namespace Ninject.Syntax;

public sealed class BindingSyntax<T>
{
    private readonly Binding binding;

    internal BindingSyntax(Binding binding)
    {
        this.binding = binding;
    }

    public BindingSyntax<T> To<TImplementation>()
        where TImplementation : T => To(typeof(TImplementation));

    /// <summary>
    /// An open generic implementation is closed with the type arguments of the type asked for.
    /// </summary>
    public BindingSyntax<T> To(Type implementation)
    {
        binding.Implementation = implementation;
        return this;
    }

    public BindingSyntax<T> ToSelf() => To(binding.Service);

    /// <summary>
    /// The method runs on each resolution unless the binding is a singleton.
    /// </summary>
    public BindingSyntax<T> ToMethod(Func<IContext, T> method)
    {
        binding.Method = context => method(context);
        return this;
    }

    public BindingSyntax<T> InSingletonScope()
    {
        binding.Singleton = true;
        return this;
    }
}
