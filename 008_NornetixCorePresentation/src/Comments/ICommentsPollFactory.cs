/*
 * Builds poll detail view models for one comment from a list of poll data, tying them to the given
 * CompositeDisposable.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Comments;

public interface ICommentsPollFactory
{
    List<PollDetailsViewModel> Create(string commentId, List<Data.Cases.PostNewCase.Poll> data, CompositeDisposable subscriptions);
}
