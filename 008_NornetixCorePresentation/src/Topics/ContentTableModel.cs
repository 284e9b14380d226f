/*
 * Keeps six per-content-type sections of importance and complexity selections in step with content
 * statistics from the server. Selection changes from every section are merged, throttled and
 * published as one stream. Each burst raises Changed on the UI scheduler and starts a stats
 * request, and Switch drops an older request's result once a newer one starts. Programmatic edits
 * (Apply, Revert) go through Update, which disconnects that stream while the edit runs, reconnects
 * it and sends one signal through _changes. Server results are written back as count and time
 * strings on each section.
 */
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation.Topics
{
    public class ContentTableModel : ObservableObject
    {
        private readonly IApiService _api;
        private readonly string _url;
        private IList<EvidenceType> _importanceLevels;
        private IList<Level> _complexityLevels;

        /// <summary>
        /// Manual refresh signal from Update. It skips the throttle, so one programmatic edit gives
        /// one immediate Changed and one request.
        /// </summary>
        private Subject<Unit> _changes = new();
        /// <summary>
        /// The published stream lets both subscribers share one set of property subscriptions, and
        /// it only emits while _sourceConnection holds a connection.
        /// </summary>
        private IConnectableObservable<Unit> _source;
        private IDisposable _sourceConnection;


        public ContentTableModel(IApiService api, Uri url, IList<EvidenceType> importanceLevels, IList<Level> complexityLevels)
        {
            _api = api;
            _url = url.ToString();
            _importanceLevels = importanceLevels;
            _complexityLevels = complexityLevels;

            Images = new ContentTableSection(importanceLevels, complexityLevels)
            {
                ContentType = ItemType.Image,
                Name = "Images"
            };
            Questions = new ContentTableSection(importanceLevels, complexityLevels)
            {
                ContentType = ItemType.Question,
                Name = "Questions"
            };
            Videos = new ContentTableSection(importanceLevels, complexityLevels)
            {
                ContentType = ItemType.Video,
                Name = "Videos"
            };
            Articles = new ContentTableSection(importanceLevels, complexityLevels)
            {
                ContentType = ItemType.Article,
                Name = "Articles"
            };
            Cases = new ContentTableSection(importanceLevels, complexityLevels)
            {
                ContentType = ItemType.Case,
                Name = "Cases"
            };
            Cards = new ContentTableSection(importanceLevels, complexityLevels)
            {
                ContentType = ItemType.Card,
                Name = "Cards"
            };

            // This order drives iteration in Apply, Commit, Revert, GetFilter and Update, and
            // Cards comes second here although it is created last.
            Sections = new[]
            {
                Images, Cards, Questions, Videos, Articles, Cases
            };


            // For example, three toggles 0.1 s apart give a single emission 0.3 s after the last
            // toggle.
            _source = Sections
                .SelectMany(s => new[] { s.Importance, s.Complexity })
                .Select(x => x.ObserveProperty(x => x.Selected).Select(_ => Unit.Default))
                .Merge()
                .Throttle(TimeSpan.FromSeconds(0.3))
                .Publish();

            _changes.Merge(_source.ObserveOn(Schedulers.UI)).Subscribe(_ =>
                Changed?.Invoke(this, EventArgs.Empty));


            // Each signal builds a new server request; Switch unsubscribes from the previous one,
            // so a late response from a stale filter is not applied.
            _changes
                .Merge(_source)
                .Select(_ => GetStatsFromServer())
                .Switch()
                .ObserveOn(Schedulers.UI)
                .Subscribe(data =>
                {
                    Update(data);
                });


            // The connection is made after both subscribers are attached, so no early selection
            // change is lost.
            _sourceConnection = _source.Connect();
        }


        public IList<EvidenceType> ImportanceLevels => _importanceLevels;

        public IList<Level> ComplexityLevels => _complexityLevels;


        public event EventHandler Changed;

        public ContentTableSection Images { get; }

        public ContentTableSection Questions { get; }

        public ContentTableSection Videos { get; }

        public ContentTableSection Articles { get; }

        public ContentTableSection Cases { get; }

        public ContentTableSection Cards { get; }

        public IList<ContentTableSection> Sections { get; }

        public string ItemsCount { get; set; }

        public string TimeTotal { get; set; }

        public string TimePerDay { get; set; }


        /// <summary>
        /// Settings are keyed by the ContentType name. A type missing from either dictionary keeps
        /// its current selection on that axis.
        /// </summary>
        public void Apply(ContentSettings settings)
        {
            Update(() =>
            {
                _sourceConnection?.Dispose();
                _sourceConnection = null;

                foreach (var section in Sections)
                {
                    var t = section.ContentType.ToString();

                    if (settings.ContentImportance.TryGetValue(t, out var select))
                    {
                        section.Importance.SetSelected(select);
                    }

                    if (settings.ContentComplexity.TryGetValue(t, out select))
                    {
                        section.Complexity.SetSelected(select);
                    }
                }
            });
        }

        /// <summary>
        /// Commit does not go through Update, so on its own it raises no Changed and sends no
        /// request.
        /// </summary>
        public void Commit()
        {
            foreach (var section in Sections)
            {
                section.Commit();
            }
        }

        public void Revert()
        {
            Update(() =>
            {
                foreach (var section in Sections)
                {
                    section.Revert();
                }
            });
        }


        /// <summary>
        /// Runs an edit with the selection stream disconnected, so per-item notifications raised by
        /// the edit are not seen, and then sends one refresh through _changes.
        /// </summary>
        private void Update(Action update)
        {
            _sourceConnection?.Dispose();
            _sourceConnection = null;

            update?.Invoke();

            _sourceConnection = _source.Connect();
            _changes.OnNext(Unit.Default);
        }


        /// <summary>
        /// A failure is reported on the UI scheduler and turned into an empty result. Because of
        /// this the error does not end the Switch pipeline, and later changes still query the
        /// server.
        /// </summary>
        private IObservable<ContentStats> GetStatsFromServer() => Observable
            .FromAsync(ct =>
            {
                var filter = GetFilter();
                return _api.Misc.GetContentStats(_url, filter, ct);
            })
            .Catch((Exception ex) =>
            {
                Schedulers.UI.Schedule(() => { ExceptionHandler.Handle(ex, false); });
                return Observable.Empty<ContentStats>();
            });


        /// <summary>
        /// Read when the request runs, so it holds the selections current at that moment.
        /// </summary>
        private ContentFilter GetFilter()
        {
            var filter = new ContentFilter();

            foreach (var section in Sections)
            {
                filter.ContentImportance[section.ContentType.ToString()] = section.Importance.Selected;
                filter.ContentComplexity[section.ContentType.ToString()] = section.Complexity.Selected;
            }

            return filter;
        }

        private void Update(ContentStats data)
        {
            foreach (var section in Sections)
            {
                // A section missing from the response keeps its previous strings.
                if (data.Items.TryGetValue(section.ContentType.ToString(), out var record))
                {
                    section.ItemsCount = record.Count.ToString();

                    // For example, 40 items at 6 minutes each give 240 minutes, shown as 4h; over
                    // 10 days that is 24m per day. Both values are rounded up.
                    var totalTime = record.TimePerItem * record.Count;
                    section.TimeTotal = $"{Math.Ceiling(totalTime.TotalHours)}h";
                    section.TimePerDay = $"{Math.Ceiling(totalTime.TotalMinutes / data.DaysCount)}m";
                }
            }
        }
    }
}
