/*
 * Searches a list of answer options as the user types into Search and publishes the matches in
 * Options. Property changes for Search are debounced, and each settled term is matched on a
 * background task against an AnswersIndex built lazily from the options. The result is applied on
 * the UI scheduler. SetOptions replaces the options and discards the index so the next search
 * rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.QBank.Questions
{
    public class QuestionAnswerTyping : ObservableObject
    {
        private string search;
        private AnswersIndex index;
        private readonly object indexLock = new();
        private readonly List<AnswerOption> options = new();

        public ObservableCollectionEx<AnswerOption> Options { get; } = new();

        public QuestionAnswerTyping()
        {
            // Repeated values are dropped, and only a term that stays unchanged for 300 ms passes
            // on. Connect starts listening immediately, for the lifetime of the object.
            var relay = Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(h => PropertyChanged += h, h => PropertyChanged -= h)
                                  .Where(n => n.EventArgs.PropertyName == nameof(Search))
                                  .Select(n => Search)
                                  .DistinctUntilChanged()
                                  .Throttle(TimeSpan.FromMilliseconds(300))
                                  .Publish();
            relay.Connect();

            // Switch drops the pending search for an older term when a newer one arrives, so a
            // slow earlier search cannot overwrite newer results.
            relay.Select(GetOptions)
                 .Switch()
                 .ObserveOn(Schedulers.UI)
                 .Subscribe(options => { Options.Set(options); });
        }

        public string Search
        {
            get => search;
            set => this.SetAndRaiseIfChanged(ref search, value);
        }

        internal void SetOptions(IEnumerable<AnswerOption> options)
        {
            lock (indexLock)
            {
                this.options.Clear();
                this.options.AddRange(options);
                // Clearing the index under the same lock the builder uses means a search that
                // starts after this call sees the new options.
                index = null;
            }
        }

        private IObservable<IList<AnswerOption>> GetOptions(string term)
        {
            return Observable.FromAsync(ct => Task.Run(() => GetMatchingOptions(term), ct));
        }

        private IList<AnswerOption> GetMatchingOptions(string term)
        {
            // Builds the index at most once per options set. The field is checked again inside the
            // lock so two racing searches do not both build it, and the options list cannot change
            // while it is copied into the index.
            var current = index;
            if (current == null)
            {
                lock (indexLock)
                {
                    if (index == null)
                    {
                        index = new AnswersIndex();
                        index.AddOptions(options);
                    }
                    current = index;
                }
            }

            // The index is read once into a local, so SetOptions clearing the field afterwards
            // does not affect this search.
            return current.GetMatches(term);
        }
    }
}
