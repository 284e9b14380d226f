/*
 * Contract for an analytics backend that records screen views and events.
 */
namespace Nornetix.Core.Infrastructure.Analytics
{
    public interface IEngine
    {
        void Track(Screen screen);
        void Track(Event evt);
    }
}
