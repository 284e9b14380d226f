/*
 * Adds a settable IsLoading flag to the observable busy state of ILoadable.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface ILoading : ILoadable
{
    bool IsLoading { get; set; }
}
