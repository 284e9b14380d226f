/*
 * Drives one option of a poll: its tabs, its evidence chart and list, its supporting articles and
 * its country and expert analytics. The constructor subscribes to the tab selection so that
 * Evidences fetches articles and Analytics fetches countries and experts. Initialize must follow
 * construction: it links the owning poll view model and option id, points the evidence at its
 * target, builds the tab list and first selection, and passes ids and the article link to the
 * child view models. Poll, definition and voting are read through the owner on every access rather
 * than stored here.
 */
using System.Reactive.Linq;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Data.Polls;
using PollItem = Nornetix.Core.Data.Polls.PollItem;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Polls.Controls;

namespace Nornetix.Core.Presentation.Polls;

public class PollOptionViewModel : ReactiveViewModel
{
    private int _optionId;

    private PollViewModel _owner;

    private readonly DataSource<Localizable<Tab>> tabsDataSource;

    public PollOptionViewModel(IApiService api, ITenantProvider tenant, INavigationService navigationService)
    {
        // Tabs starts with an empty, loading source because which tabs exist depends on the
        // option's votes, known only in Initialize.
        Tabs = new(x => x.Items.FirstOrDefault())
        {
            DataSource = new DataSource<Localizable<Tab>>(null, Array.Empty<Localizable<Tab>>()) { IsLoading = true }
                .As(out tabsDataSource)
        };

        Articles = new(api);
        Countries = new(api, tenant);
        Experts = new(api, tenant, navigationService);
        
        // Null selections are skipped, and DistinctUntilChanged keeps a repeat of the same tab
        // from fetching again; the subscription ends with Scope.
        Tabs.Value.Where(x => x != null).Select(x => x.Value).DistinctUntilChanged()
            .Subscribe(tab =>
            {
                if (tab == Tab.Evidences)
                    Articles.Fetch();
                
                if (tab == Tab.Analytics)
                {
                    Countries.Fetch();
                    Experts.Fetch();   
                }
            })
            .InScopeOf(Scope);
    }

    internal void Initialize(PollViewModel owner, int optionId)
    {
        _owner = owner;
        _optionId = optionId;

        // Evidence must exist before EnsureEvidenceTarget, which sets its Target.
        Evidence = ObjectFactory.Instance.Get<ObjectEvidence>();
        
        EnsureEvidenceTarget();
        
        // Evidences is always offered; Analytics only when DisplayAnalyticsCondition holds for
        // this option's votes, and ToArray fixes the list at this point.
        tabsDataSource.Items = new ConditionalEnumerable<Localizable<Tab>>(
            new Localizable<Tab>(Tab.Evidences, "Evidences").Always(),

            new Localizable<Tab>(Tab.Analytics, "Analytics").If(() => new DisplayAnalyticsCondition(OptionVote).IsSatisfied)
        ).ToArray();
        
        tabsDataSource.IsLoading = false;
        // The tabs' default (the first) is taken once they exist; the empty source at the start had none.
        Tabs.Init(tabsDataSource.Items.FirstOrDefault());

        Countries.Init(owner.Id, optionId);
        Experts.Init(owner.Id, optionId);
        Articles.Initialize(OptionVote.ArticlesLink);
    }
    
    public SelectFieldViewModel<Localizable<Tab>> Tabs { get; }
    public CountriesViewModel Countries { get; }
    public ExpertsViewModel Experts { get; }
    
    public int? PollIndex { get; set; }

    public string PollId => _owner.Poll.Id;
    
    public Definition Definition => _owner.Poll.Definition;

    public Voting Voting => _owner.Poll.Voting;
    
    public PollViewModel Owner => _owner;

    public int OptionId => _optionId;

    public string Question => Definition.Question;

    /// <summary>
    /// Null when the definition has no option with this id.
    /// </summary>
    public Option Option => Definition.Options.FirstOrDefault(x => x.Id == OptionId);

    /// <summary>
    /// Looked up on each read from the owner's current voting; null when no entry matches.
    /// </summary>
    public OptionVotes OptionVote => Voting.Votes.FirstOrDefault(x => x.OptionId == OptionId);

    public ObjectEvidence Evidence { get; private set; }

    public PollItem Poll => _owner.Poll;

    public ArticleSetViewModel Articles { get; }

    /// <summary>
    /// Builds a submit view model bound to this option and pre-filled with the chosen results and
    /// the for/against flag; nothing is sent until its Submit runs.
    /// </summary>
    public PollOptionSumbitReferencesViewModel PreviewSubmit(IEnumerable<SearchResultItem> items, bool against)
    {
        var submit = ViewModelFactory.Instance.Create<PollOptionSumbitReferencesViewModel>();
        submit.Initialize(this);
        
        foreach (var item in items)
            submit.References.Add(item);
        
        submit.Against = against; 
        
        return submit;
    }

    internal void VotingUpdated(Voting voting)
    {
        // The owner is told first; EnsureEvidenceTarget then reads the voting through the owner's
        // poll before the chart and list reload.
        _owner.VotingUpdated(voting);
        
        EnsureEvidenceTarget();

        Evidence.LoadChart.ReExecute(false);
        Evidence.Collection.Refresh.ReExecute(false);
    }

    private void EnsureEvidenceTarget()
    {
        // With no preview the Target is left as it was; int.Parse throws if the id is not an
        // integer string.
        var eFootprintPreview = _owner.Poll.Voting.OptionVotes(_optionId).EFootprintPreview;

        if (eFootprintPreview != null)
        {
            Evidence.Target = new EvidenceTarget
            {
                Id = int.Parse(eFootprintPreview.EFootprintId),
                Type = EFootprintType.NornetixUniversity
            };   
        }   
    }

    public void SetTab(Tab tab)
    {
        // First throws if the tab is not in the list, for example Analytics when its condition
        // failed in Initialize.
        Tabs.Set(Tabs.DataSource.Items.First(x => x.Value == tab));
    }

    public enum Tab
    {
        Evidences,
        Analytics
    }
}
