// Stand-in of Ninject for this project, written from its callers: a set of bindings a kernel loads.
namespace Ninject.Modules;

public interface INinjectModule
{
    void OnLoad(IKernel kernel);
}
