/*
 * View model that lists case briefs for a case set in a paged infinite collection, optionally
 * narrowed by a content breakdown filter. Initialize must be called first: it stores the listing
 * and breakdown URLs and creates Filter only when a breakdown URL exists. OnStart then runs Load.
 * Load fetches the breakdown, wires selection changes and sets IsLoaded. Until IsLoaded is set,
 * page requests return empty results. After that, each page calls the listing API with the request
 * filter. That filter is refreshed from Filter whenever the selection changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Topics;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic.Common;

namespace Nornetix.Core.Presentation.Cases
{
  public class CaseSetViewModel : ViewModel, IHasInitializer<CaseSet>
  {
    private string listingUrl;
    private string breakdownUrl;
    /// <summary>
    /// Request-side filter passed with each listing call, refilled from the UI-facing Filter by
    /// UpdateFilter.
    /// </summary>
    private ContentBreakdownFilter filter;

    public CaseSetViewModel(IApiService api)
    {
      this.filter = new ContentBreakdownFilter();

      this.Load = new AsyncOperation(async ct =>
      {
        if (this.IsLoaded)
          return;

        if (!string.IsNullOrEmpty(this.breakdownUrl))
        {
          // Filter is non-null here because Initialize creates it whenever breakdownUrl is
          // non-empty.
          var breakdown = await api.Misc.GetContentBreakdown(this.breakdownUrl, ct);
          this.Filter.Set(breakdown);
          // When every level is Undefined, all content is selected.
          if (breakdown.Levels.All(l => l.Id == Level.Undefined))
            this.Filter.SelectAllContent();
          // Subscribing after Set and SelectAllContent means no Changed event raised during that
          // initial setup reaches OnSelectionChange.
          this.Filter.BreakdownSelection.Changed += this.OnSelectionChange;
          this.UpdateFilter();
          // Discards the empty pages that may have been returned while IsLoaded was still false.
          this.Collection.Reset();
        }

        this.IsLoaded = true;
        this.OnPropertyChanged(nameof(IsLoaded));

        this.Collection.TriggerLoadingIfNeeded();
      });

      // Page size is 10. Requests made before loading completes get an empty result instead of
      // calling the API with unset URLs.
      this.Collection = InfiniteCollection.PagedEx<CaseBrief>(
        (options, ct) => this.IsLoaded ? api.Cases.List(this.listingUrl, this.filter, options, ct) : Task.FromResult(TakeResult.Empty<CaseBrief>()),
        10);
    }

    public bool IsLoaded { get; private set; }

    public IAsyncOperation Load { get; }

    public BreakdownFilter Filter { get; private set; }

    public InfiniteCollectionEx<CaseBrief> Collection { get; }

    /// <summary>
    /// True only when Initialize received a breakdown URL.
    /// </summary>
    public bool WithBreakdown => this.Filter != null;

    public void Initialize(object parameters) =>
      Initialize((CaseSet)parameters);

    public void Initialize(CaseSet set)
    {
      this.listingUrl = set.ListingUrl.ToString();
      this.breakdownUrl = set.BreakdownUrl?.ToString();

      if (!string.IsNullOrEmpty(this.breakdownUrl))
        this.Filter = new BreakdownFilter(ProgressColors.Case);
    }

    protected override void OnStart()
    {
      // Later starts skip Load and only resume paging, since Load returns early once IsLoaded is
      // set.
      if (!this.IsLoaded)
        this.Load.ExecuteIfNotRunning();
      else
        this.Collection.TriggerLoadingIfNeeded();
    }

    private void OnSelectionChange(object sender, EventArgs args)
    {
      this.UpdateFilter();
      this.Collection.Reload();
    }

    private void UpdateFilter()
    {
      this.filter = this.filter ?? new ContentBreakdownFilter();
      this.filter.FillFrom(this.Filter);
    }
  }
}
