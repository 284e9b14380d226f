// Stand-in of Ninject for this project, written from its callers: a module whose Load makes its
// bindings on the kernel loading it.
using Ninject.Syntax;

namespace Ninject.Modules;

public abstract class NinjectModule : INinjectModule
{
    private IKernel kernel;

    public abstract void Load();

    public void OnLoad(IKernel kernel)
    {
        this.kernel = kernel;
        Load();
    }

    protected BindingSyntax<T> Bind<T>() => kernel.Bind<T>();

    protected BindingSyntax<object> Bind(Type service) => kernel.Bind(service);
}
