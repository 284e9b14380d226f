using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Notes
{
    public partial class NotesCollection : ObservableObject
    {
        /// <summary>
        /// Master list in server order; Notes and Highlights are the same containers split by
        /// IsNote, so every add or remove must touch All and exactly one of the other two.
        /// </summary>
        private readonly ObservableCollectionEx<NoteContainer> all = new ObservableCollectionEx<NoteContainer>();
        private readonly ObservableCollectionEx<NoteContainer> notes = new ObservableCollectionEx<NoteContainer>();
        private readonly ObservableCollectionEx<NoteContainer> highlights = new ObservableCollectionEx<NoteContainer>();

        private readonly IEngine engine;
        private readonly ILifecyle lifecycle;
        private readonly IAlertPresenter alerts;
        private readonly IRemoteDocuments documents;

        private bool isBusy;
        private NotesCount count;

        public class NoteArgs : EventArgs
        {
            public NoteArgs(NoteContainer item)
            {
                Item = item;
            }

            public NoteContainer Item { get; }
        }

        public readonly struct NotesCount
        {
            public NotesCount(int numberOfNotes, int numberOfHighlight)
            {
                NumberOfNotes = numberOfNotes;
                NumberOfHighlight = numberOfHighlight;
            }

            public int NumberOfNotes { get; }
            public int NumberOfHighlight { get; }
        }

        /// <summary>
        /// Raised after a reinforce succeeds, carrying the container whose ReinforceCounter was
        /// just refreshed.
        /// </summary>
        public event EventHandler<NoteArgs> NoteReinforced;

        /// <summary>
        /// Commands fire and forget; busy state and errors are reported through IsBusy and the
        /// error handler, not returned to the caller.
        /// </summary>
        public NotesCollection(IEngine engine, ILifecyle lifecycle, IAlertPresenter alerts, IRemoteDocuments documents)
        {
            this.engine = engine;
            this.lifecycle = lifecycle;
            this.alerts = alerts;
            this.documents = documents;

            All = new ReadOnlyObservableCollection<NoteContainer>(all);
            Notes = new ReadOnlyObservableCollection<NoteContainer>(notes);
            Highlights = new ReadOnlyObservableCollection<NoteContainer>(highlights);
            AddNoteOrHighlightCommand = new RelayCommand<NoteContainer>(ExecuteAddNoteOrHighlight);
            UpdateNoteCommand = new RelayCommand<NoteContainer>(ExecuteUpdateNote);
            DeleteNoteOrHighlightCommand = new RelayCommand<NoteContainer>(ExecuteDeleteNoteOrHighlight);
            DeleteNoteOrHighlightWithConfirmationCommand = new RelayCommand<NoteContainer>(ConfirmAndExecuteDeleteNoteOrHighlight);
            ReinforceHighlightCommand = new RelayCommand<NoteContainer>(ExecuteReinforceHighlight);
            ShowDocument = new RelayCommand<RemoteFile>(OpenRemoteFile);

            // Count is recomputed on every change of either split list, so it never needs to be
            // set by hand after Set or an add or delete.
            notes.CollectionChanged += (sender, args) =>
            {
                RefreshCount();
            };
            highlights.CollectionChanged += (sender, args) =>
            {
                RefreshCount();
            };
        }

        public ReadOnlyObservableCollection<NoteContainer> All { get; }
        public ReadOnlyObservableCollection<NoteContainer> Notes { get; }
        public ReadOnlyObservableCollection<NoteContainer> Highlights { get; }

        public bool IsBusy
        {
            get => isBusy;
            private set => SetAndRaiseIfChanged(ref isBusy, value);
        }

        public NotesCount Count
        {
            get => count;
            set => SetAndRaiseIfChanged(ref count, value);
        }

        public IRelayCommand<NoteContainer> AddNoteOrHighlightCommand { get; }
        public IRelayCommand<NoteContainer> UpdateNoteCommand { get; }
        public IRelayCommand<NoteContainer> DeleteNoteOrHighlightCommand { get; }
        public IRelayCommand<NoteContainer> DeleteNoteOrHighlightWithConfirmationCommand { get; }
        public IRelayCommand<NoteContainer> ReinforceHighlightCommand { get; }
        public IRelayCommand<RemoteFile> ShowDocument { get; }

        /// <summary>
        /// Replaces all three lists from one snapshot. A note whose IsNote is null is treated as a
        /// highlight, e.g. three items with IsNote true, null, false give one note and two
        /// highlights.
        /// </summary>
        public void Set(IEnumerable<NoteContainer> items)
        {
            // Materialised once so the sequence is enumerated a single time and All, Notes and
            // Highlights see the same items.
            var all = items.ToArray();
            var lookup = all.ToLookup(i => i.Note.IsNote ?? false);
            this.all.Set(all);
            this.notes.Set(lookup[true]);
            this.highlights.Set(lookup[false]);
        }

        /// <summary>
        /// IsBusy is cleared in Finally, so it resets whether the task completes or faults; the
        /// error sink is needed because an unhandled OnError would throw.
        /// </summary>
        private void ExecuteAddNoteOrHighlight(NoteContainer noteContainer)
        {
            IsBusy = true;
            AddNoteOrHighlight(noteContainer)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() => IsBusy = false)
                .Subscribe(_ => { }, e => ExceptionHandler.Handle(e, false));
        }

        private void ExecuteUpdateNote(NoteContainer noteContainer)
        {
            IsBusy = true;
            UpdateNote(noteContainer)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() => IsBusy = false)
                .Subscribe(_ => { }, e => ExceptionHandler.Handle(e, false));
        }

        private void ExecuteDeleteNoteOrHighlight(NoteContainer noteContainer)
        {
            IsBusy = true;
            DeleteNoteOrHighlight(noteContainer)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() => IsBusy = false)
                .Subscribe(_ => { }, e => ExceptionHandler.Handle(e, false));
        }

        /// <summary>
        /// Same delete as DeleteNoteOrHighlightCommand, but only runs after the user answers "Yes".
        /// </summary>
        private void ConfirmAndExecuteDeleteNoteOrHighlight(NoteContainer noteContainer)
        {
            ConfirmAndExecute(DeleteNoteOrHighlight, noteContainer);
        }

        private void ExecuteReinforceHighlight(NoteContainer noteContainer)
        {
            IsBusy = true;
            ReinforceHighlight(noteContainer)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() => IsBusy = false)
                .Subscribe(_ => { }, e => ExceptionHandler.Handle(e, false));
        }
    }
}
