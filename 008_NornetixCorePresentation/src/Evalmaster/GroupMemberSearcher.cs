/*
 * Runs a paged, debounced search of group members for a bound view. A change to Term starts a new
 * search once edits stop for half a second, and LoadMore asks for the page after the last one that
 * returned data. The nested Engine turns the stream of terms into one stream of pages: each new
 * term drops the previous term's page stream and cancels its pending fetches. The Engine also
 * counts loads in flight to drive IsSearching. The constructor applies incoming pages to Members
 * on the UI scheduler: page 0 replaces the list and later pages append to it.
 */
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Presentation.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Evalmaster
{
    public class GroupMemberSearcher : ObservableObject
    {
        /// <summary>
        /// Fetches one page of members; the token is cancelled when the page stream that requested
        /// it is disposed, for example when a newer term replaces it.
        /// </summary>
        public delegate Task<IList<GroupMemberBrief>> TakePage(CancellationToken ct, PageRequest request);

        public class PageRequest
        {
            public string Term { get; set; }
            public Int32 Skip { get; set; }
            public Int32 Take { get; set; }
        }

        private string _term;

        public string Term
        {
            get => _term;
            set => SetAndRaiseIfChanged(ref _term, value);
        }

        /// <summary>
        /// Each LoadMore pushes a signal here, and the engine turns it into a request for the next
        /// page.
        /// </summary>
        private readonly Subject<Unit> _more;

        private bool _isSearching;

		private readonly ObservableCollectionEx<GroupMemberBrief> _members = new ObservableCollectionEx<GroupMemberBrief>();

		public GroupMemberSearcher(TakePage source)
		{
			Members = new ReadOnlyObservableCollection<GroupMemberBrief>(_members);

			// Only Term changes count. DistinctUntilChanged drops a value equal to the last one it
			// passed, so a Refresh with an unchanged term starts no new search. Throttle emits a
			// term only after 0.5 s with no newer one, so typing "a", "ab", "abc" quickly yields
			// one search, for "abc".
			var terms = Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
											  h => PropertyChanged += h,
											  h => PropertyChanged -= h)
											  .Where(args => args.EventArgs.PropertyName == "Term")
											  .Select(args => this.Term)
											  .DistinctUntilChanged()
											  .Throttle(TimeSpan.FromSeconds(0.5));

			_more = new Subject<Unit>();

            Engine engine = new Engine(terms, _more, source);

            // The flag is moved to the UI scheduler before it sets the bound property.
            engine.IsActive.ObserveOn(Schedulers.UI).Subscribe(active =>
			{
				IsSearching = active;
			});

			engine.Pages.ObserveOn(Schedulers.UI).Subscribe(p =>
			{
				// A failed first page clears the list, so no results from an earlier term stay
				// visible. A failed later page leaves the pages already loaded in place.
				if (p.Exception != null)
				{
					if (p.Number == 0)
					{
						_members.Clear();
					}
				}
				else
				{
					if (p.Number == 0)
					{
						_members.Set(p.Data);
					}
					else
					{
						_members.AddRange(p.Data);
					}
				}
			},
			e => { },
			() => { });
		}

		public bool IsSearching
		{
			get => _isSearching;
            set => SetAndRaiseIfChanged(ref _isSearching, value);
        }

		public ReadOnlyObservableCollection<GroupMemberBrief> Members { get; }

		public void Refresh()
		{
			// Re-raises Term so the pipeline re-reads the current value; it still passes through
			// the distinct and throttle filters.
			OnPropertyChanged("Term");
		}
		 
		public void LoadMore()
		{
			_more.OnNext(Unit.Default);
		}


		/// <summary>
		/// Result of one fetch: Number is the zero-based page index, Data is set on success and
		/// Exception on failure.
		/// </summary>
		private class Page
		{
			public IList<GroupMemberBrief> Data;

			public Exception Exception { get; }

			public Page(Int32 number, Exception exception)
			{
				Number = number;
				Exception = exception;
			}

			public Page(Int32 number)
			{
				Number = number;
			}

			public Int32 Number { get; }

			public static readonly Page End = new Page(-1);
		}

       
		private class Engine
		{
            private readonly TakePage _source;
            /// <summary>
            /// Receives +1 when a page load starts and -1 when it ends, so the running sum is the
            /// number of loads in flight.
            /// </summary>
            private Subject<Int32> _c = new Subject<Int32>();
            /// <summary>
            /// Latest load status text; its only subscriber writes it to debug output.
            /// </summary>
            private BehaviorSubject<string> _state = new BehaviorSubject<string>(null);

            public Engine(
                IObservable<string> terms,
                IObservable<Unit> next,
                TakePage source)
            {
                _source = source;

                // Switch keeps only the newest term's page stream; disposing the older one cancels
                // its outstanding fetches through their tokens.
                Pages = terms
                    .Select(term => GetPages(term, next))
                    .Switch();

                // Scan keeps the in-flight count. For example, two overlapping loads give counts
                // 0, 1, 2, 1, 0, which become false, true, true, true, false, and
                // DistinctUntilChanged then reduces that to false, true, false.
                var isLoadingData = _c.StartWith(0)
                    .Do(d => { System.Diagnostics.Debug.WriteLine($"load data change: {d}"); })
                    .Scan(0, (count, dc) => count + dc)
                    .Do(c => { System.Diagnostics.Debug.WriteLine($"load data count: {c}"); })
                    .Select(c => c != 0);

                // Replay(1) with an immediate Connect keeps one shared counter running and gives
                // each new subscriber the latest flag.
                var isLoadingDataHot = isLoadingData
                        .Do(active => { System.Diagnostics.Debug.WriteLine($"load data count*: {active}"); })
                        .DistinctUntilChanged()
                        .Replay(1);
                    
                isLoadingDataHot.Connect();
                var isLoadingDataPublished = isLoadingDataHot;
                
                IsActive = isLoadingDataPublished;
                
                _state.Subscribe(m => { System.Diagnostics.Debug.WriteLine($"state: {m}"); });
            }

            public IObservable<GroupMemberSearcher.Page> Pages { get; }

            public IObservable<bool> IsActive { get; }

            private IObservable<GroupMemberSearcher.Page> GetPages(string term, IObservable<Unit> next)
            {
                // Page numbers that came back with data; -1 marks the end of results and completes
                // the subject.
                var loaded = new Subject<Int32>();
                // Number of failed pages for this term; it is part of the distinct key below, so a
                // failed page can be requested again.
                var failures = 0;

                // Each LoadMore becomes the latest loaded page number plus one. Nothing is emitted
                // before the first page loads, and TakeWhile stops forwarding once -1 arrives.
                var loadedMore = next.WithLatestFrom(
                    loaded.TakeWhile(number => number != -1),
                    (_, number) => number + 1);

                // Page 0 is requested first. The key (number, failures) drops a repeat request for
                // the same page unless a failure happened in between. With page 1 loaded, two
                // quick LoadMore calls both ask for page 2 and only the first passes. If page 2
                // then fails, failures becomes 1, so the next request's key (2, 1) differs from
                // (2, 0) and page 2 is fetched again.
                var pages = loadedMore.StartWith(0).DistinctUntilChanged(number => Tuple.Create(number, failures))
                    .Do(number => { System.Diagnostics.Debug.WriteLine($"page requested : {number}"); })
                    .SelectMany(number =>
                    {
                        // Finally balances this count even when Switch disposes the load, so
                        // IsActive returns to false.
                        _c.OnNext(+1);
                        _state.OnNext(string.Format("start page load: term '{0}'; page: {1}", term, number));

                        // Retry(2) allows two attempts. If both fail, Catch turns the error into a
                        // Page that carries it, so the page stream does not terminate with an
                        // error.
                        return Observable.FromAsync(ct =>
                            {
                                ct.Register(() => { System.Diagnostics.Debug.WriteLine($"page cancelled: number: {number}"); });
                                return GetPage(term, number, ct);
                            })
                            .Retry(2)
                            .Catch((Exception e) =>
                            {
                                _state.OnNext(string.Format("page load error: term '{0}'; page: {1}", term, number));
                                Interlocked.Increment(ref failures);

                                return Observable.Return(new GroupMemberSearcher.Page(number, e));
                            })
                            .Finally(() =>
                            {
                                _state.OnNext(string.Format("page load end (done or fail): term '{0}'; page: {1}", term, number));

                                _c.OnNext(-1);
                            })
                            .Do(p =>
                            {
                                // A failed page records nothing, so the next LoadMore counts from
                                // the last good page. An empty page marks the end of the results.
                                if (p.Exception != null) return;

                                if (p.Data.Count > 0)
                                {
                                    loaded.OnNext(number);
                                }
                                else
                                {
                                    loaded.OnNext(-1);
                                    loaded.OnCompleted();
                                }
                            });
                    });
                return pages;
            }

            private async Task<Page> GetPage(string term, Int32 page, CancellationToken ct)
            {
                // Page n starts at item n*10; for example, page 3 asks for Skip 30, Take 10.
                const int pageSize = 10;

                PageRequest request = new PageRequest
                {
                    Term = term,
                    Skip = page * pageSize,
                    Take = pageSize
                };

                IList<GroupMemberBrief> members = await _source(ct, request).ConfigureAwait(false);

                return new Page(page)
                {
                    Data = members
                };
            }
        }
    }
}
