/*
 * Presents evidence being posted as a loadable EvidenceItem view model that also implements
 * IEvidenceViewModel. It is filled from each value the evidence's Saved stream emits, and the
 * subscription is placed in the caller's CompositeDisposable.
 */
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using System;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EvidenceViewModel : LoadableViewModel<EvidenceItem>, IEvidenceViewModel
{
    public EvidenceViewModel(PostingEvidence evidence, CompositeDisposable subscriptions)
    {
        evidence.Saved.Subscribe(value => value.WriteDataInto(this)).InScopeOf(subscriptions);
    }
}
