/*
 * Drives a paged list of the user's notes or highlights, with a selector that switches between the
 * two kinds, a running total, and commands to open, edit, delete one item or delete every item of
 * the shown kind. Items arrive through an infinite collection whose loader asks the
 * notes-and-highlights service for the currently selected kind. The total is read from the first
 * load after construction or after a change of kind, and is then adjusted locally as items are
 * removed. Deletes started from the list ask for confirmation first, while deletes and edits
 * passed back as a NoteContainer run at once and patch the matching list item in place. Async work
 * is turned into observables observed on the UI scheduler, so IsBusy and the collection change on
 * the UI thread.
 */
using static Nornetix.Core.BusinessLogic.App;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.NotesAndHighlightsService.Interface;
using Nornetix.Core.BusinessLogic.ArticleNotes.ArticleNotesService.Interface;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.TestQuestionNotesService.Interface;
using Nornetix.Core.BusinessLogic.TopicNotes.TopicNotesService.Interface;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Models;
using Nornetix.Core.Data.NotesAndHighlights;
using Nornetix.Core.Data.NotesAndHighlights.Extensions;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Notes
{
    public class NotesAndHighlightsViewModel : ViewModel, IScreen, ITitleProvider, ITrackable
    {
        private readonly IAlertPresenter _alerts;
        private readonly INavigationService _navigation;
        private readonly INotesAndHighlightsService _notesAndHighlightsService;
        private readonly ITestQuestionNotesService _testQuestionNotesService;
        private readonly IArticleNotesService _articleNotesService;
        private readonly ITopicNotesService _topicNotesService;
        /// <summary>
        /// Created once in the constructor; LoadMore, Refresh, IsLoaded and every local patch go
        /// through it.
        /// </summary>
        private InfiniteCollectionEx<NoteItem> _notesAndHighlights;

        /// <summary>
        /// Index 0 means notes and any other value means highlights; both LoadNotesOrHighlights and
        /// ExecuteRemoveAll test only for 0.
        /// </summary>
        private int _selectedTypeIndex;
        private int _notesOrHighlightsCount;

        /// <summary>
        /// Set once the first load has stored the server total, so later pages do not overwrite a
        /// count that deletions have since lowered. It is cleared when the selected kind changes.
        /// </summary>
        private bool _numberNotesOrHighlightsIsInit;

        public IAsyncOperation LoadMore => NotesAndHighlights.LoadMore;
        public IAsyncOperation Refresh => NotesAndHighlights.Refresh;
        /// <summary>
        /// True only while a LoadMore operation is running.
        /// </summary>
        public bool IsLoadMoreMode => LoadMore.State == AsyncOperationState.Running;

        public string Title { get; } = "Notes & Highlights";

        private bool _isBusy;

        public NotesAndHighlightsViewModel(INotesAndHighlightsService notesAndHighlightsService, ITestQuestionNotesService testQuestionNotesService, IArticleNotesService articleNotesService, ITopicNotesService topicNotesService, 
            INavigationService navigation, IAlertPresenter alerts)
        {
            _alerts = alerts;
            _navigation = navigation;
            _notesAndHighlightsService = notesAndHighlightsService;
            _testQuestionNotesService = testQuestionNotesService;
            _articleNotesService = articleNotesService;
            _topicNotesService = topicNotesService;
            _numberNotesOrHighlightsIsInit = false;
            NotesOrHighlightsCount = 0;
            // The field already holds 0 here. If the setter reported a change, it would call
            // Reload through NotesAndHighlights while the collection is still null, and the getter
            // would throw.
            SelectedTypeIndex = 0;
            
            RemoveAllCommand = new RelayCommand(ExecuteRemoveAll);

            ShowNote = new RelayCommand<NoteItem>(ExecuteShowNote);
            DeleteNoteOrHighlightWithConfirmationCommand = new RelayCommand<NoteItem>(ConfirmAndExecuteDeleteNoteOrHighlight);
            DeleteNoteOrHighlightCommand = new RelayCommand<NoteContainer>(ExecuteDeleteNoteOrHighlight);
            UpdateNoteCommand = new RelayCommand<NoteContainer>(ExecuteUpdateNote);

            // The loader reads SelectedTypeIndex at call time, so each page follows whichever kind
            // is selected when it loads.
            _notesAndHighlights = InfiniteCollection.PagedEx<NoteItem>(
                async (options, ct) => await LoadNotesOrHighlights(options, ct), 8, true);
        }

        public ICommand RemoveAllCommand { get; set; }
        public ICommand ShowNote { get; }
        public ICommand DeleteNoteOrHighlightWithConfirmationCommand { get; set; }
        public ICommand DeleteNoteOrHighlightCommand { get; set; }
        public ICommand UpdateNoteCommand { get; set; }

        /// <summary>
        /// Index 0 deletes all notes, and any other index deletes all highlights. Both paths go
        /// through the confirmation dialog.
        /// </summary>
        private void ExecuteRemoveAll()
        {
            if (SelectedTypeIndex == 0)
            {
                ConfirmAndExecuteDeleteAllNotes();
            }
            else
            {
                ConfirmAndExecuteDeleteAllHighlights();
            }
        }

        private void ConfirmAndExecuteDeleteAllHighlights()
        {
            ConfirmAndExecute(DeleteAllHighlights);
        }

        private void ConfirmAndExecuteDeleteAllNotes()
        {
            ConfirmAndExecute(DeleteAllNotes);
        }

        /// <summary>
        /// The local list and count are cleared only after the service call returns. If it throws,
        /// ConfirmAndExecute catches the error and the list stays as it was.
        /// </summary>
        private async Task DeleteAllNotes()
        {
            await _notesAndHighlightsService.DeleteAllNotes(CancellationToken.None);
            NotesAndHighlights.Items.Clear();
            NotesOrHighlightsCount = 0;
        }

        private async Task DeleteAllHighlights()
        {
            await _notesAndHighlightsService.DeleteAllHighlights(CancellationToken.None);
            NotesAndHighlights.Items.Clear();
            NotesOrHighlightsCount = 0;
        }
        
        /// <summary>
        /// This path has no confirmation step. IsBusy is cleared on success, and errors go to the
        /// exception handler.
        /// </summary>
        private void ExecuteDeleteNoteOrHighlight(NoteContainer noteContainer)
        {
            IsBusy = true;

            // Deleting from the edit view takes the matching list item by NoteId; nothing is done
            // if it is missing.
            var noteRelayItem = NotesAndHighlights.Items.FirstOrDefault(n => n.NoteId == noteContainer.Note.NoteId);
            if (noteRelayItem == null)
            {
                IsBusy = false;
                return;
            }
            // Observing on the UI scheduler makes the IsBusy reset run on the UI thread.
            DeleteNoteOrHighlight(noteRelayItem)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Subscribe(t =>
                {
                    IsBusy = false;
                }, e =>
                {
                    ExceptionHandler.Handle(e, false);
                });
        }

        /// <summary>
        /// Runs without confirmation. IsBusy is cleared when UpdateNote completes, and errors go to
        /// the exception handler.
        /// </summary>
        private void ExecuteUpdateNote(NoteContainer noteContainer)
        {
            IsBusy = true;

            UpdateNote(noteContainer)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Subscribe(t =>
                {
                    IsBusy = false;
                }, e =>
                {
                    ExceptionHandler.Handle(e, false);
                });
        }

        /// <summary>
        /// Passes true for notes and false for highlights. For example, switching to index 1 clears
        /// the flag and reloads, and a first result with Total 23 sets the count to 23. A null
        /// Total gives 0, and later pages leave the count alone.
        /// </summary>
        private async Task<TakeResult<NoteItem>> LoadNotesOrHighlights(TakeOptions options, CancellationToken ct)
        {
            var result = await _notesAndHighlightsService.GetNotesOrHighlights(SelectedTypeIndex == 0, options, ct);
            if (!_numberNotesOrHighlightsIsInit)
            {
                NotesOrHighlightsCount = result.Total ?? 0;
                _numberNotesOrHighlightsIsInit = true;
            }

            return result;
        }

        /// <summary>
        /// Becomes false again after a delete-all clears the items.
        /// </summary>
        public bool IsLoaded => NotesAndHighlights.Items.Any();

        public bool IsBusy
        {
            get => _isBusy;
            set => SetAndRaiseIfChanged(ref _isBusy, value);
        }

        public int NotesOrHighlightsCount
        {
            get => _notesOrHighlightsCount;
            set => SetAndRaiseIfChanged(ref _notesOrHighlightsCount, value);
        }

        public int SelectedTypeIndex
        {
            get => _selectedTypeIndex;
            set
            {
                // Only a real change of value clears the total flag and reloads, so reselecting
                // the same kind keeps the loaded pages.
                if (SetAndRaiseIfChanged(ref _selectedTypeIndex, value))
                {
                    _numberNotesOrHighlightsIsInit = false;
                    NotesAndHighlights.Reload();
                }
            }
        }

        public InfiniteCollectionEx<NoteItem> NotesAndHighlights
        {
            get
            {
                // Guards against access before the constructor has created the collection.
                if (_notesAndHighlights == null) throw new InvalidOperationException("");
                return _notesAndHighlights;
            }
        }

        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = "Notes & Highlights"
            };
        }

        public void TriggerLoadingIfNeeded() 
        {
            // Loads only when the collection reports that loading is needed, so returning to the
            // screen keeps the loaded pages.
            NotesAndHighlights.TriggerLoadingIfNeeded();
        }

        /// <summary>
        /// Starting the screen loads only if the collection needs it.
        /// </summary>
        protected override void OnStart()
        {
            TriggerLoadingIfNeeded();
        }

        /// <summary>
        /// The action runs only when the dialog returns exactly "Yes"; any other answer, including
        /// null, does nothing. An exception from the action is handed to WhenBecomeActive with
        /// runOnce, so it is handled once when the view model is next active. IsBusy is cleared in
        /// the finally block whether or not the action fails.
        /// </summary>
        private void ConfirmAndExecute(Func<Task> action)
        {
            _alerts.ConfirmAsync("Are you sure?", "Yes", "No")
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Subscribe(async result =>
                {
                    if ("Yes".Equals(result))
                    {
                        IsBusy = true;
                        try
                        {
                            await action();
                        }
                        catch (Exception e)
                        {
                            // Errors from the dialog itself go to the handler directly and never
                            // set IsBusy.
                            WhenBecomeActive(() => ExceptionHandler.Handle(e, true), runOnce: true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                }, e => ExceptionHandler.Handle(e, false));
        }

        /// <summary>
        /// Same flow as the overload above, with the item passed through to the action.
        /// </summary>
        private void ConfirmAndExecute(Func<NoteItem, Task> action, NoteItem arg)
        {
            _alerts.ConfirmAsync("Are you sure?", "Yes", "No")
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Subscribe(async result =>
                {
                    if ("Yes".Equals(result))
                    {
                        IsBusy = true;
                        try
                        {
                            await action(arg);
                        }
                        catch (Exception e)
                        {
                            WhenBecomeActive(() => ExceptionHandler.Handle(e, true), runOnce: true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                }, e => ExceptionHandler.Handle(e, false));
        }

        private void ConfirmAndExecuteDeleteNoteOrHighlight(NoteItem note)
        {
            ConfirmAndExecute(DeleteNoteOrHighlight, note);
        }

        /// <summary>
        /// The item is removed by NoteId only after the service call succeeds, and the count drops
        /// by one, for example from 5 to 4. On any exception a message is shown and neither the
        /// list nor the count changes.
        /// </summary>
        private async Task DeleteNoteOrHighlight(NoteItem note)
        {
            var request = new DeleteNoteOrHighlightRequest() { NoteType = note.NoteType, NoteId = note.NoteId };

            try
            {
                await _notesAndHighlightsService.DeleteNoteOrHighlight(request, CancellationToken.None);
                var removedIndex = NotesAndHighlights.Items.FindIndex(i => i.NoteId == note.NoteId);
                NotesAndHighlights.Items.RemoveAt(removedIndex);
                NotesOrHighlightsCount -= 1;
            }
            catch
            {
                _alerts.ShowMessage("Couldn't delete the note. Connection issues.");
            }
        }

        /// <summary>
        /// The item's numeric type is cast to NoteType to pick the screen. Topic notes open with
        /// the topic's id and title, and test questions open with a label built from the id, such
        /// as "QID 42". Evidence notes open the article with no title, and TopicNote or any other
        /// value does nothing.
        /// </summary>
        private void ExecuteShowNote(NoteItem item)
        {
            switch ((NoteType)item.NoteType)
            {
                case NoteType.Topic:
                    _navigation.ShowTopicNote(new ObjectLink(item.TopicId.ToString(), item.TopicTitle), item.NoteId);
                    break;
                case NoteType.TopicNote:
                    break;
                case NoteType.TestQuestion:
                    _navigation.ShowQuestionNote(new ObjectLink(item.TestQuestionId.ToString(), $"QID {item.TestQuestionId}"), item.NoteId);
                    break;
                case NoteType.Evidence:
                    _navigation.ShowArticleNote(new ObjectLink(item.PostId.ToString(), null), item.NoteId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For test-question, evidence and topic notes, the stored note is fetched by NoteId and
        /// its text, action date and attachments are overwritten from the container before saving.
        /// A service failure shows a message. The list item below is patched after the try/catch
        /// either way.
        /// </summary>
        private async Task UpdateNote(NoteContainer noteContainer)
        {
            try
            {
                switch (noteContainer.NoteType)
                {
                    case NoteType.TestQuestion:
                        var testModelNote = await _testQuestionNotesService.GetTestQuestionNoteAsync(noteContainer.Note.NoteId, CancellationToken.None);
                        testModelNote.Text = noteContainer.Note.Text;
                        testModelNote.ActionDate = noteContainer.Note.ActionDate;
                        testModelNote.NoteAttachments = noteContainer.Note.NoteAttachments;
                        await _testQuestionNotesService.SaveTestQuestionNoteAsync(testModelNote, CancellationToken.None);
                        break;
                    case NoteType.Evidence:
                        var articleNote = await _articleNotesService.GetArticleNoteAsync(noteContainer.Note.NoteId, CancellationToken.None);
                        articleNote.Text = noteContainer.Note.Text;
                        articleNote.ActionDate = noteContainer.Note.ActionDate;
                        articleNote.NoteAttachments = noteContainer.Note.NoteAttachments;
                        await _articleNotesService.SaveArticleNoteAsync(articleNote, CancellationToken.None);
                        break;
                    case NoteType.Topic:
                        var topicNote = await _topicNotesService.GetTopicNoteAsync(noteContainer.Note.NoteId, CancellationToken.None);
                        topicNote.Text = noteContainer.Note.Text;
                        topicNote.ActionDate = noteContainer.Note.ActionDate;
                        topicNote.NoteAttachments = noteContainer.Note.NoteAttachments;
                        await _topicNotesService.SaveTopicNoteAsync(topicNote, CancellationToken.None);
                        break;
                    case NoteType.TopicNote:
                        break;
                }
            }
            catch
            {
                _alerts.ShowMessage("Something went wrong. Connection issues.");
            }

            // First expects an item with this NoteId to be in the list.
            var noteItem = NotesAndHighlights.Items.First(n => n.NoteId == noteContainer.Note.NoteId);
            var index = NotesAndHighlights.Items.IndexOf(noteItem);
            // A clone is edited instead of the existing item, so the change reaches the list
            // through an index assignment.
            var clone = noteItem.Clone();
            clone.Text = noteContainer.Note.Text;
            clone.ActionDate = noteContainer.Note.ActionDate;

            // Attachment ids become NoteFileId, and name, path and upload type are copied across.
            clone.NoteFileItems = noteContainer.Note.NoteAttachments.Select(file => new NoteFileItem
            {
                NoteFileId = file.NoteAttachmentId,
                Name = file.Name,
                BacketPath = file.BacketPath,
                UploadFileTypeId = file.UploadFileTypeId
            }).ToList();

            // Assigning by index replaces the element at its original position.
            NotesAndHighlights.Items[index] = clone;
        }
    }
}
