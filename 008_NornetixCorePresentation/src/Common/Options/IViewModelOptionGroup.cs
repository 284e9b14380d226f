/*
 * Describes one group of options by its name and whether it has a header.
 */
namespace Nornetix.Core.Presentation.Common.Options
{
    public interface IViewModelOptionGroup
    {
        bool HasHeader { get; }
        string Name { get; }
    }
}
