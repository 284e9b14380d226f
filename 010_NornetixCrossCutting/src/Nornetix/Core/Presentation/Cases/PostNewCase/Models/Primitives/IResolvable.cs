/*
 * Contract for something that resolves asynchronously to a value of type T.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Primitives
{
    public interface IResolvable<T>
    {
        Task<T> Resolve();
    }
}
