/*
 * Declares a single Remove call with no arguments and no result.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IRemovable
{
    void Remove();
}
