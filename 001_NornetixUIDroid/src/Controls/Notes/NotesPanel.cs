using System;
using System.Collections.Specialized;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Notes;

namespace Nornetix.UI.Droid.Controls.Notes
{
    /// <summary>
    /// The notes of an item (an article, a topic, a question) where the item shows them: a NoteView
    /// card per note of its note set; a tapped card is marked and its files and images listed, a tap
    /// on one opening it (ShowDocument); the note typed is added to the set
    /// (AddNoteOrHighlightCommand), made by the item as a note on it (none while it has none to
    /// make). Once disposed, it follows the set no more.
    /// </summary>
    public class NotesPanel : IDisposable
    {
        private readonly NotesCollection noteSet;
        private readonly LinearLayout cards;
        private readonly ListView files;
        private readonly RecyclerView images;
        private readonly EditText text;
        private readonly Button add;
        private readonly Func<string, NoteContainer> newNote;

        public NotesPanel(NotesCollection noteSet, LinearLayout cards, ListView files, RecyclerView images, EditText text, Button add, Func<string, NoteContainer> newNote)
        {
            this.noteSet = noteSet;
            this.cards = cards;
            this.files = files;
            this.images = images;
            this.text = text;
            this.add = add;
            this.newNote = newNote;

            images.SetLayoutManager(new LinearLayoutManager(cards.Context, LinearLayoutManager.Horizontal, false));
            text.Hint = cards.Context.GetString(Resource.String.article_note_hint);
            add.Text = Localizer.Localize("Add");
            noteSet.Notes.Events().CollectionChanged += Notes_CollectionChanged;
            add.Click += Add_Click;
            ShowNotes();
        }

        public void Dispose()
        {
            noteSet.Notes.Events().CollectionChanged -= Notes_CollectionChanged;
            add.Click -= Add_Click;
        }

        private void Notes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowNotes();

        private void ShowNotes()
        {
            cards.RemoveAllViews();
            var position = 0;
            foreach (var note in noteSet.Notes)
            {
                var card = new NoteView(cards.Context, note, View.GenerateViewId(), position++);
                card.Click += (_, _) => SelectNote(card);
                cards.AddView(card);
            }
        }

        /// <summary>
        /// The tapped note is marked, and its files and images listed; a tap on one opens it.
        /// </summary>
        private void SelectNote(NoteView card)
        {
            foreach (var other in Enumerable.Range(0, cards.ChildCount).Select(cards.GetChildAt).OfType<NoteView>())
            {
                other.SetSelectState(other == card, Android.Graphics.Color.ParseColor("#4571A7"));
            }

            var payload = new NoteActionResultPayload { NoteContainer = card.NoteModel };
            files.Adapter = new NoteAttachmentsAdapter(cards.Context, payload) { ViewAttachmentAction = noteSet.ShowDocument.Execute };
            images.SetAdapter(new NoteImageAttachmentsAdapter(cards.Context, payload) { ViewAttachmentAction = noteSet.ShowDocument.Execute });
        }

        private void Add_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(text.Text) || newNote(text.Text) is not { } note)
            {
                return;
            }

            noteSet.AddNoteOrHighlightCommand.Execute(note);
            text.Text = string.Empty;
        }
    }
}
