/*
 * Declares a closable modal handle, a view model holding a Settings modal handle, and a navigation
 * bar style provider.
 */
using Nornetix.Core.BusinessLogic.Evidence;

namespace Nornetix.Core.Presentation
{
    public interface IModalHandle
    {
        void Close();
    }

    public interface IModalViewModel
    {
        Settings.IModalHandle ModalHandle { get; set; }
    }

    public interface INavigationBarStyleProvider
    {
        NavigationBarStyle NavigationBarStyle { get; }
    }
}
