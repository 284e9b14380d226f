/*
 * Exposes an ordered, indexable set of PollViewModels with a selected position (Current) and two
 * aggregates: whether any poll is still unvoted and the summed response count. Content comes
 * either from a poll set fetched over the API when Load runs (SetPollSet) or from previews or ids
 * supplied up front (SetPolls). Either path goes through FillWith, which rebuilds the models,
 * recomputes the aggregates and selects the first poll. Each model's Updated event writes its vote
 * state back into the matching preview, and then both aggregates are recomputed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Polls;

public class PollCollectionViewModel : ViewModel, IReadOnlyList<PollViewModel>
{
    private PollViewModel[] _models = new PollViewModel[0];
    private readonly IApiService api;
    private readonly PollViewModelFactory pollViewModelFactory;
    private readonly ManualValueContainer<bool> _waitingForVote;
    private readonly ManualValueContainer<int> _responsesTotal;
    /// <summary>
    /// Stays null until FillWith runs; OnStart uses that null to decide whether Load must still
    /// fetch.
    /// </summary>
    private PollPreview[] _polls;

    public PollCollectionViewModel() : this(ObjectFactory.Instance.Get<IApiService>(), ObjectFactory.Instance.Get<PollViewModelFactory>())
    {

    }

    public PollCollectionViewModel(IApiService api, PollViewModelFactory pollViewModelFactory)
    {
        this.api = api;
        this.pollViewModelFactory = pollViewModelFactory;
        // Current is -1 whenever there is no poll to select.
        Current = new SimpleValueContainer<int>(-1);
        _waitingForVote = new(true);
        _responsesTotal = new(0);
    }

    /// <summary>
    /// Nothing is fetched here; the request runs only when Load executes, and a poll without Voting
    /// counts as 0 responses.
    /// </summary>
    internal void SetPollSet(ResourceLink link)
    {
        Load = new AsyncOperation(async ct =>
        {
            var collection = await api.Polls.GetPollSet(link.Href.ToString(), ct);
            var list = collection.Polls.Select(p => new PollPreview
            {
                Id = p.Id,
                Voted = p.Voted,
                Responses = p.Voting?.Total ?? 0
            });
            FillWith(list);
        });
    }

    /// <summary>
    /// The previews are applied at once, so Load becomes a no-op that completes immediately.
    /// </summary>
    internal void SetPolls(IEnumerable<PollPreview> polls)
    {
        FillWith(polls);
        Load = new AsyncOperation(ct =>
        {
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Previews built from bare ids keep Responses 0 and Voted false. For ids a and b this gives
    /// WaitingForVote true, ResponsesTotal 0 and Current 0.
    /// </summary>
    internal void SetPolls(IEnumerable<string> ids)
    {
        SetPolls(ids.Select(id => new PollPreview
        {
            Id = id
        }));
    }

    /// <summary>
    /// Each model receives Scope and the Owner value as they are at this moment, so an Owner set
    /// later does not reach existing models. Index records each model's position in _polls.
    /// </summary>
    private void FillWith(IEnumerable<PollPreview> polls)
    {
        _polls = polls.ToArray();
        _models = _polls.Select((x, i) =>
        {
            var model = pollViewModelFactory.Create(Scope);
            model.Owner = Owner;
            model.Initialize(x.Id);
            model.Index = i;
            return model;
        }).ToArray();
        foreach (var model in _models)
        {
            model.Updated += Poll_Updated;
        }
        _waitingForVote.Set(_polls.Any(x => !x.Voted));
        _responsesTotal.Set(_polls.Sum(x => x.Responses));

        OnPropertyChanged(nameof(Count));

        // Current moves to the first poll after every fill, or to -1 when the list is empty.
        Current.Value = Count > 0 ? 0 : -1;
    }

    public IAsyncOperation Load { get; private set; }

    public IValueContainer<int> Current { get; }

    /// <summary>
    /// Returns null for -1 or any index outside the current models.
    /// </summary>
    public PollViewModel? GetCurrent()
    {
        var index = Current.Value;

        if (index < 0 || index >= _models.Length)
        {
            return null;
        }

        return _models[index];
    }

    /// <summary>
    /// An unknown id leaves Current unchanged and only writes a debug log entry.
    /// </summary>
    public void SetCurrentById(string pollLinkId)
    {
        var index = _polls.IndexOfOrDefault(x => x.Id == pollLinkId);

        if (index.HasValue)
        {
            Current.Value = index.Value;
        }
        else
        {
            ObjectFactory.Instance.Get<ILogger>().Debug($"Cannot find poll with id {pollLinkId}.");
        }
    }

    public IValueContainer<bool> WaitingForVote => _waitingForVote;

    public IValueContainer<int> ResponsesTotal => _responsesTotal;

    public IEnumerator<PollViewModel> GetEnumerator()
    {
        return ((IEnumerable<PollViewModel>)_models).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int Count => _models.Length;
    public ContentLink? Owner { get; set; }

    public PollViewModel this[int index] => _models[index];

    /// <summary>
    /// Runs Load only when no polls have been filled yet. ExecuteIfNotRunning keeps a repeated
    /// start from launching a second fetch while one is in flight.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();

        if (_polls == null)
        {
            Load.ExecuteIfNotRunning();
        }
    }

    private void Poll_Updated(object sender, System.EventArgs e)
    {
        var model = (PollViewModel)sender;

        var poll = _polls.First(x => x.Id == model.Id);
        poll.Voted = model.IsVoted;
        // Keeps the previous response count when the model has no Voting data.
        if (model.Voting != null)
        {
            poll.Responses = model.Voting.Total;
        }
        _responsesTotal.Set(_polls.Sum(x => x.Responses));
        _waitingForVote.Set(_polls.Any(x => !x.Voted));
    }
}
