/*
 * Contract for anything that exposes a name as a string.
 */
namespace Nornetix.CrossCutting.Logging
{
    public interface INamed
    {
        string Name { get; }
    }
}
