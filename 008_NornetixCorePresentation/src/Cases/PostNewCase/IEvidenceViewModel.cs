/*
 * Loadable EvidenceItem view model with busy state, an error subject and a ShowError call that
 * takes a message.
 */
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IEvidenceViewModel : ILoadableViewModel<EvidenceItem>, ILoadable, IWithError
{
    void ShowError(string errorMessage);
}
