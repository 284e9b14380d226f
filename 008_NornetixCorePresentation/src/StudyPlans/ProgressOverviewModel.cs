/*
 * Loads a study plan's progress summary and exposes it as one overall Meter plus per-category
 * Items for binding. Refresh starts an API fetch and applies the result on the UI scheduler
 * through Update. Update can also be called directly with data fetched elsewhere. The seven
 * category Items are created once and reused, so updates change their meters in place, and the
 * Items list is replaced only when the set of categories present changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

using System.Reactive.Threading.Tasks;

using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Mastery;
using Microsoft.Toolkit.Mvvm.ComponentModel;

namespace Nornetix.Core.Presentation.StudyPlans;

public class ProgressOverviewModel : ObservableObject
{
    private readonly IApiService api;

    private readonly string tenant;
    private readonly string id;
    private readonly bool customized;

    /// <summary>
    /// Most recent fetch task; it stops Refresh from starting a second request while one is still
    /// in progress.
    /// </summary>
    private Task refreshing;

    /// <summary>
    /// Current visible categories in display order; Items exposes this same list, not a copy.
    /// </summary>
    private readonly List<Item> items = new List<Item>();

    private readonly Item topics = new Item { Title = "TOPICS", Color = ProgressColors.Topic.GetProgressColor(60) },
                         cards = new Item { Title = "CARDS", Color = ProgressColors.Topic.GetProgressColor(60) },
                         questions = new Item { Title = "QUESTIONS", Color = ProgressColors.Question.GetProgressColor(60) },
                         articles = new Item { Title = "EVIDENCE", Color = ProgressColors.Evidence.GetProgressColor(60) },
                         videos = new Item { Title = "VIDEOS", Color = ProgressColors.Video.GetProgressColor(60) },
                         cases = new Item { Title = "CASES", Color = ProgressColors.Case.GetProgressColor(60) },
                         exams = new Item { Title = "EXAMS", Color = "#3EBDC9" };

    public Meter Overall { get; } = new Meter();

    public ProgressOverviewModel(IApiService api, string tenant, string id, bool customized)
    {
        this.api = api;

        this.tenant = tenant;
        this.id = id;
        this.customized = customized;
    }

    public IReadOnlyList<Item> Items
    {
        get { return items; }
    }

    /// <summary>
    /// Calls made while a fetch is still running are ignored. Loading is cleared in Finally, so it
    /// resets on success and on error, and errors go to ExceptionHandler instead of the subscriber.
    /// </summary>
    public void Refresh()
    {
        if (refreshing is null || refreshing.IsCompleted)
        {
            Overall.Loading = true;

            var pd = api.StudyPlans.GetProgress(tenant, id, customized, CancellationToken.None);

            // ObserveOn moves both Update and the Loading reset onto the UI scheduler, because
            // they change bound properties.
            pd.ToObservable().ObserveOn(Schedulers.UI)
              .Finally(() => Overall.Loading = false)
              .Subscribe(data => Update(data), e => { ExceptionHandler.Handle(e, false); });

            refreshing = pd;
        }
    }

    /// <summary>
    /// Categories are checked in a fixed order, and a category whose data is null is left out of
    /// the list entirely, not shown as empty.
    /// </summary>
    internal void Update(StudyProgress data)
    {
        Overall.Completion = data.Completion;
        Overall.Total = data.Total;

        var o = data.Overview;
        var l = new List<Item>();

        if (o.Topics is not null)
        {
            Update(topics, o.Topics);
            l.Add(topics);
        }
        if (o.Cards is not null)
        {
            Update(cards, o.Cards);
            l.Add(cards);
        }
        if (o.Questions is not null)
        {
            Update(questions, o.Questions);
            l.Add(questions);
        }
        if (o.Articles is not null)
        {
            Update(articles, o.Articles);
            l.Add(articles);
        }
        if (o.Videos is not null)
        {
            Update(videos, o.Videos);
            l.Add(videos);
        }
        if (o.Cases is not null)
        {
            Update(cases, o.Cases);
            l.Add(cases);
        }
        if (o.Exams is not null)
        {
            Update(exams, o.Exams);
            l.Add(exams);
        }

        // The same Item instances are reused, so this comparison differs only when categories
        // appear or disappear. Value changes reach the UI through each Meter's own notifications,
        // and Items is announced only when membership changes.
        if (!items.SequenceEqual(l))
        {
            items.Clear();
            items.AddRange(l);

            OnPropertyChanged(nameof(Items));
        }
    }

    /// <summary>
    /// The server's Progress value goes into Meter.Total. Count is set without any change
    /// notification.
    /// </summary>
    private void Update(Item item, StudyProgressOverviewItem data)
    {
        item.Meter.Completion = data.Completion;
        item.Meter.Total = data.Progress;

        item.Count = data.Count;
    }

    public class Item : ObservableObject
    {
        public string Title { get; internal set; }

        public int Count { get; internal set; }

        public string Color { get; internal set; }

        public Meter Meter { get; } = new Meter();
    }
}
