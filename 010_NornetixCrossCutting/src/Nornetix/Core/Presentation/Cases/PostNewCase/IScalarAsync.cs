/*
 * Asynchronous counterpart of IScalar that yields its value of type T through a task.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public interface IScalarAsync<T>
    {
        Task<T> Value();
    }
}
