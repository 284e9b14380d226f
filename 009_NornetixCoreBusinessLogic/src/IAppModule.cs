/*
 * Declares a single parameterless initialization step that a module implements.
 */
namespace Nornetix.Core.BusinessLogic;

public interface IAppModule
{
    void Init();
}
