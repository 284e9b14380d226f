/*
 * Collects PubMed search results as evidence for one poll option and submits them as a vote for or
 * against it. Initialize binds it to the option view model, and the read-only properties forward
 * that option's poll, definition, voting and ids, so they throw until that call is made. Submit
 * sends the PubMed id of each collected reference with the Against flag, then hands the returned
 * voting back to the option so it can refresh itself and its owner.
 */
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Data.Polls;
using PollItem = Nornetix.Core.Data.Polls.PollItem;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Resources = Nornetix.Core.Infrastructure.Resources;

namespace Nornetix.Core.Presentation.Polls;

public class PollOptionSumbitReferencesViewModel : ViewModel, IScreen
{
    private PollOptionViewModel _option;
    
    /// <summary>
    /// Filled through References one item at a time by PreviewSubmit, or in bulk through Append.
    /// </summary>
    private readonly SimpleDynamicCollection<SearchResultItem> _references = [];

    public PollOptionSumbitReferencesViewModel(IPollService service)
    {
        Submit = new AsyncOperation(async ct =>
        {
            // Ids are sent as strings, and nothing here stops an empty collection from being
            // posted.
            var voting = await service.AddVoteEvidence(
                Poll.Id,
                OptionId,
                _references.Select(x => x.PubmedId.ToString()),
                Against
            );
            
            _option.VotingUpdated(voting);
        });
    }
    
    internal void Initialize(PollOptionViewModel option)
    {
        _option = option;
    }
    
    public IDynamicCollection<SearchResultItem> References {
        get
        {
            return _references;   
        }
    }
    
    public void Append(IEnumerable<SearchResultItem> items)
    {
        _references.AddRange(items);
    }    
    
    public bool Against { get; set; }
    public IAsyncOperation Submit { get; private set; }
    public int? Index { get; set; }
    public Definition Definition => _option.Definition;

    public Voting Voting => _option.Voting;

    public int OptionId => _option.OptionId;

    public string Question => _option.Question;

    public PollItem Poll => _option.Poll;

    public Option Option => _option.Option;
    
    public Screen GetScreenInfo() => new() { Name = Resources.Analytics.PollOptionSubmitReferences };
}
