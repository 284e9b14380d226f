// Stand-in of Ninject for this project, written from its callers: a kernel that loads its modules'
// bindings and builds instances by constructor injection, taking the constructor with the most
// parameters it can satisfy. A service with several bindings is resolved only as an array of all
// of them (in the order bound); a concrete class nothing binds is bound to itself.
using System.Reflection;
using Ninject.Activation;
using Ninject.Modules;
using Ninject.Syntax;

namespace Ninject;

public class StandardKernel : IKernel
{
    private readonly List<Binding> bindings = new();
    private readonly object sync = new();

    public StandardKernel(params INinjectModule[] modules)
    {
        foreach (var module in modules)
            module.OnLoad(this);
    }

    public BindingSyntax<T> Bind<T>() => new(Add(typeof(T)));

    public BindingSyntax<object> Bind(Type service) => new(Add(service));

    public T Get<T>() => (T)Get(typeof(T));

    public T TryGet<T>() => CanResolve(typeof(T)) ? Get<T>() : default;

    public object Get(Type service)
    {
        lock (sync)
            return Resolve(service);
    }

    private Binding Add(Type service)
    {
        var binding = new Binding(service);
        lock (sync)
            bindings.Add(binding);
        return binding;
    }

    private List<Binding> Matches(Type service)
    {
        return bindings
            .Where(b => b.Service == service || (service.IsGenericType && b.Service == service.GetGenericTypeDefinition()))
            .ToList();
    }

    private bool CanResolve(Type service)
    {
        return Matches(service).Count > 0 || service.IsArray || IsSelfBindable(service);
    }

    private static bool IsSelfBindable(Type type)
    {
        return !type.IsInterface && !type.IsAbstract && !type.IsValueType && type != typeof(string)
               && !type.ContainsGenericParameters;
    }

    private object Resolve(Type service)
    {
        var matches = Matches(service);
        // Failures throw InvalidOperationException, here and below, where Ninject throws
        // ActivationException.
        if (matches.Count > 1)
            throw new InvalidOperationException($"More than one matching bindings are available for {service}.");
        if (matches.Count == 1)
            return Activate(matches[0], service);

        if (service.IsArray)
        {
            var element = service.GetElementType()!;
            var all = Matches(element);
            var array = Array.CreateInstance(element, all.Count);
            for (var i = 0; i < all.Count; i++)
                array.SetValue(Activate(all[i], element), i);
            return array;
        }

        if (IsSelfBindable(service))
            return Construct(service);
        throw new InvalidOperationException($"No matching bindings are available for {service}.");
    }

    private object Activate(Binding binding, Type service)
    {
        if (binding.Singleton && binding.Instances.TryGetValue(service, out var existing))
            return existing;

        var implementation = binding.Implementation;
        if (implementation is { IsGenericTypeDefinition: true })
            implementation = implementation.MakeGenericType(service.GetGenericArguments());
        var instance = binding.Method != null ? binding.Method(new Context(this)) : Construct(implementation);

        if (binding.Singleton)
            binding.Instances[service] = instance;
        return instance;
    }

    private object Construct(Type type)
    {
        var constructor = type.GetConstructors()
            .OrderByDescending(c => c.GetParameters().Length)
            .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
            ?? throw new InvalidOperationException($"No constructor of {type} can be satisfied.");

        var arguments = constructor.GetParameters()
            .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
            .ToArray();
        return constructor.Invoke(arguments);
    }

    private sealed class Context(IKernel kernel) : IContext
    {
        public IKernel Kernel => kernel;
    }
}
