/*
 * Loads the list of polls at a listing URL into an observable collection that is exposed
 * read-only. Load fetches only while nothing has been loaded yet, whereas Refresh always fetches
 * again. OnStart and OnStop track whether the owner is active. A new URL cancels both operations,
 * clears the list and reloads right away only while active; otherwise it waits for the next
 * OnStart.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Polls;

public class PollListing : ObservableObject, ILifecycleObserver
{
    private readonly IApiService api;
    private readonly ObservableCollectionEx<PollListItem> polls;
    private Uri? listingUrl = null;
    private bool loaded;
    private bool active;


    public PollListing(IApiService api, INavigationService navigation)
    {
        this.api = api;
        this.polls = new ObservableCollectionEx<PollListItem>();
        Polls = new ReadOnlyObservableCollection<PollListItem>(this.polls);
        // loaded is set only after LoadList finishes without throwing, so a failed or cancelled
        // load lets the next Load or OnStart try again.
        Load = new AsyncOperation(async ct =>
        {
            if (!loaded)
            {
                await LoadList(ct);
                loaded = true;
            }
        });
        Refresh = new AsyncOperation(ct => LoadList(ct));
    }

    public ReadOnlyObservableCollection<PollListItem> Polls { get; }
    public IAsyncOperation Load { get; }
    public IAsyncOperation Refresh { get; }
    public required IRelayCommand<PollListItem> ViewPoll { get; init; }

    /// <summary>
    /// Cancelling and clearing before any reload stops results for the previous URL from landing in
    /// the list.
    /// </summary>
    public void SetListingUrl(Uri listingUrl)
    {
        this.listingUrl = listingUrl;
        this.Load.Cancel();
        this.Refresh.Cancel();
        this.polls.Clear();
        this.loaded = false;
        if (active)
        {
            this.Load.ExecuteIfNotRunning();
        }
    }

    public void OnStart()
    {
        this.active = true;
        if (!loaded)
        {
            this.Load.ExecuteIfNotRunning();
        }
    }

    public void OnStop()
    {
        this.active = false;
    }

    private async Task LoadList(CancellationToken ct)
    {
        // With no URL set, the list stays as it is and the operation still completes.
        if (listingUrl == null)
        {
            return;
        }
        // All polls at the URL are requested in one call, and polls.Set then applies the mapped
        // items to the collection.
        var collection = await api.Polls.ListPolls(listingUrl.ToString(), Data.Common.TakeOptions.All, ct);
        var models = collection.Items.Select(item => new PollListItem
        {
            Id = item.Id,
            Identifier = item.Identifier,
            Question = item.Question,
            Date = item.UpdatedAt.DateTimeString()
        });
        polls.Set(models);
    }
}
