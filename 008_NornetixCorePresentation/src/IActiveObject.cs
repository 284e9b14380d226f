/*
 * Object that can be started and stopped and reports whether it is active.
 */
namespace Nornetix.Core.Presentation
{
    public interface IActiveObject
    {
        bool IsActive { get; }
        void Start();
        void Stop();
    }
}
