/*
 * Declares a single asynchronous Fetch that returns a Task with no result.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public interface IFetcheable
{
    Task Fetch();
}
