/*
 * Settable item of type T, with Busy and Free calls alongside the IsBusy stream from ILoadable.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface ILoadableViewModel<T> : ILoadable
{
    T Item { get; set; }
    void Free();
    void Busy();
}
