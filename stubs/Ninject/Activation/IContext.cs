// Stand-in of Ninject for this project, written from its callers: what a ToMethod binding's method
// is given.
namespace Ninject.Activation;

public interface IContext
{
    IKernel Kernel { get; }
}
