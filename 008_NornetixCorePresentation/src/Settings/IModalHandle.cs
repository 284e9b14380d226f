/*
 * Lets a modal be closed with an optional result, null by default.
 */
namespace Nornetix.Core.Presentation.Settings
{
    public interface IModalHandle
    {
        void Close(object result = null);

    }
}
