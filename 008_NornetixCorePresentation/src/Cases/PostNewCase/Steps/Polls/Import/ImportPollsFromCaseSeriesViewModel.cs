/*
 * Lets the user choose a case series and link the case being posted to it. A search field feeds
 * the choice, and the import button is shown only when a real series is selected. Importing sets
 * the posting case's series, marks the view as busy while it runs, then closes the modal. A label
 * shows the series already linked, and the search field is disabled while one is attached.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Steps.Polls.Import;

public class ImportPollsFromCaseSeriesViewModel : ILoadable, IModalViewModel
{
    private readonly BehaviorSubject<bool> isBusy = new(false);
    private readonly LabelViewModel currentCaseSeries = new()
    {
        CurrentIsVisible = false,
        CurrentTitle = "Current case is already linked to case series."
    };

    public ImportPollsFromCaseSeriesViewModel(IPostingCase postingCase, IApiService api,
        CompositeDisposable subscriptions)
    {
        CaseSeries = new LifeSearchFieldViewModel<CaseSeries>(x => x.Undefined)
        {
            Title = "Case Series",
            Adapter = new CaseSeriesSearchAdapter(api, default)
        };
        
        // Sets the series through a wrapper chain: unauthorized handling, a loader tied to isBusy,
        // and fail-safe handling. The modal is closed once the awaited chain returns.
        ImportButton = new TextButtonViewModel("Import".ToUpper(), async () =>
        {
            await postingCase.CaseSeries.Set(new CaseSeriesLink(CaseSeries.CurrentValue))
                .HandleUnauthorized()
                .ShowLoader(isBusy)
                .FailSafe()
                .InvokeAsync();

            ModalHandle?.Close();
        });
        
        // Shows the button only when the selected value is not the adapter's Undefined value.
        CaseSeries.Value.Subscribe(value => ImportButton.IsVisible.OnNext(!value.Equals(CaseSeries.Adapter.Undefined)))
            .InScopeOf(subscriptions);
        // When a series is attached, the label shows its text and the field is disabled. When none
        // is attached, the label is hidden and the field is enabled again.
        postingCase.CaseSeries.Changed.Subscribe(caseSeries =>
            {
                if (caseSeries.IsAttached)
                {
                    currentCaseSeries.CurrentTitle = caseSeries.ToString();
                    currentCaseSeries.CurrentIsVisible = true;
                }
                else
                {
                    currentCaseSeries.CurrentIsVisible = false;
                }

                CaseSeries.CurrentEnabled = !caseSeries.IsAttached;
            })
            .InScopeOf(subscriptions);
    }

    public LifeSearchFieldViewModel<CaseSeries> CaseSeries { get; }
    public ILabelViewModel? CurrentCaseSeries => currentCaseSeries;
    public TextButtonViewModel ImportButton { get; }
    public IObservable<bool> IsBusy => isBusy;
    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle { get; set; }
}
