/*
 * Backs a poll option's countries panel: a map loaded from a relative URL, plus a country count
 * and a title that follows it. The constructor sets up a width, a fixed 300 height and a
 * `CountriesUrl` with zoom 0.4 that shares this model's `Scope`. `Init` must run before `Fetch`:
 * it builds the count request and starts publishing map URLs, and `Fetch` does nothing while the
 * request is still null. Count and title come from the request's response, and `isBusy` is handed
 * to its loader wrapper.
 */
namespace Nornetix.Core.Presentation.Polls.Controls;

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using System;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

public class CountriesViewModel : ReactiveViewModel, IWithContentFromUrl, IWithRequiredWidth, IWithDataDrivenHeight, ILoadable {
    private readonly IApiService api;
    private readonly ITenantProvider tenant;
    private readonly CountriesUrl countriesUrl;
    /// <summary>
    /// Starts as true, so the view shows the panel as busy before any fetch has run.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new(true);
    /// <summary>
    /// Holds one value, so a view that subscribes late still gets the last count; nothing is
    /// emitted before the first successful response.
    /// </summary>
    private readonly ReplaySubject<int> count = new(1);
    /// <summary>
    /// Placeholder text until the first response replaces it.
    /// </summary>
    private readonly BehaviorSubject<string> title = new("Countries");
    private IAsyncMethod? fetchCountriesCount;

    public CountriesViewModel(IApiService api, ITenantProvider tenant) {
        this.api = api;
        this.tenant = tenant;
        this.Width = new RequiredWidth().As(out var width);
        this.Height = new ImmutableHeight(300).As(out var height);
        // `As(out ...)` stores the created instance in the field, so `Init` can pass the poll and
        // option ids to the same object exposed as `Content`.
        this.Content = new CountriesUrl(width, height, 0.4, Scope).As(out this.countriesUrl);
    }

    public IContentFromUrl Content { get; }
    public IRequiredWidth Width { get; }
    public IDataDrivenHeight Height { get; }

    public IObservable<int> Count => count;
    public IObservable<string> Title => title;
    public IObservable<bool> IsBusy => isBusy;

    /// <summary>
    /// The null-conditional call makes this a no-op until `Init` has built the request.
    /// </summary>
    public void Fetch() {
        this.fetchCountriesCount?.InvokeAsync();
    }
    public void Init(string pollId, int optionId) {
        this.fetchCountriesCount = IAsyncMethod.Create(
            async ct => {
                // The poll id arrives as a string and is converted with `IntFromString` because
                // the API takes an integer id.
                var response = await api.PollOptionDetails.GetCountriesCount(tenant.Current.Id, new IntFromString(pollId).Int, optionId, ct);
                this.count.OnNext(response.Count);
                // Both word forms and the count go to the formatter; its string replaces the
                // placeholder title.
                this.title.OnNext(new DefinedPluralOrSingularFormatted("Country", "Countries", response.Count).ToString()!);
            }
        )
        .Log(() => $"Fetch countries for poll id {pollId} and option id {optionId}.")
        .ShowLoader(this.isBusy)
        .HandleUnauthorized()
        .RunOnceIfSuccess()
        .FailSafe(log: false);

        this.countriesUrl.Init(pollId, optionId);
    }
    public class CountriesUrl : IContentFromUrl {
        private readonly IRequiredWidth width;
        private readonly IDataDrivenHeight height;
        private readonly double zoom;
        private readonly CompositeDisposable scope;
        /// <summary>
        /// Holds one value, so a view that subscribes to `Endpoint` after `Init` still gets the
        /// latest URL.
        /// </summary>
        private readonly ReplaySubject<IUri> endpoint = new(1);

        public CountriesUrl(IRequiredWidth width, IDataDrivenHeight height, double zoom, CompositeDisposable scope) {
            this.width = width;
            this.height = height;
            this.zoom = zoom;
            this.scope = scope;
        }
        public IObservable<IUri> Endpoint => endpoint;

        public void Init(string pollId, int optionId) {
            // `WhenAll` pairs the width and height changes, and each emitted pair rebuilds the
            // whole URL, so the map follows every size change.
            this.width.Changed.WhenAll(this.height.Changed).Subscribe(x => {
                var (width, height) = x;
                // The invariant culture keeps a '.' decimal separator, so 0.4 never becomes "0,4"
                // under a culture that uses commas.
                this.endpoint.OnNext(new RelativeUri($"mobile/maps/polls/{pollId}/options/{optionId}/countries?width={width}&height={height}&zoom={zoom.ToString(CultureInfo.InvariantCulture)}"));
            })
            .InScopeOf(scope);
        }
    }
}
