/*
 * Shows one note or highlight in a RecyclerView row and turns an edited note back into the
 * container type of its kind. UpdateData stores the item and fills the views. The click handlers
 * set in the constructor read that stored item, so they always act on the row's current item.
 * EditedNote builds a Question, Article or Topic container from NoteType, using the text typed in
 * the row. The colour strip is picked by the same kind and by whether the item is a note.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.ArticleNotes.Models;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums;
using Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models;
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.Data.NotesAndHighlights;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Notes;

namespace Nornetix.UI.Droid.Features.Notes
{
    /// <summary>
    /// Row of one note or highlight: a strip in the colour of its kind (topic, question or article;
    /// note or highlight), where it was made, its text and date. Tapping the row opens it; the
    /// delete button asks before deleting. A note's text is edited in the row, and its Save hands the
    /// note so edited to UpdateNoteAction.
    /// </summary>
    public class NotesAndHighlightsViewHolder : RecyclerView.ViewHolder
    {
        private readonly NotesAndHighlightsViewModel viewModel;
        private readonly View colorStrip;
        private readonly TextView path;
        private readonly EditText text;
        private readonly TextView date;
        private readonly View deleteButton;
        private readonly Button saveButton;
        /// <summary>
        /// Null until UpdateData runs; every handler reads it at the moment it fires.
        /// </summary>
        private NoteItem item;

        private NotesAndHighlightsViewHolder(View itemView, NotesAndHighlightsViewModel viewModel) : base(itemView)
        {
            this.viewModel = viewModel;
            colorStrip = itemView.FindViewById(Resource.Id.note_color);
            path = itemView.FindViewById<TextView>(Resource.Id.note_path);
            text = itemView.FindViewById<EditText>(Resource.Id.note_text);
            date = itemView.FindViewById<TextView>(Resource.Id.note_date);
            deleteButton = itemView.FindViewById(Resource.Id.note_delete);
            saveButton = itemView.FindViewById<Button>(Resource.Id.note_save);
            saveButton.Text = Localizer.Localize("Save");

            itemView.Click += (sender, args) => viewModel.ShowNote.Execute(item);
            deleteButton.Click += (sender, args) => viewModel.DeleteNoteOrHighlightWithConfirmationCommand.Execute(item);
            // Save shows while the text differs from the note's.
            text.TextChanged += (sender, args) => saveButton.Visibility = item != null && text.Text != TextOf(item) ? ViewStates.Visible : ViewStates.Gone;
            // Does nothing if no UpdateNoteAction has been set.
            saveButton.Click += (sender, args) => UpdateNoteAction?.Invoke(EditedNote());
        }

        /// <summary>
        /// Set by the code that binds the row, which receives the note built from the row's text.
        /// </summary>
        public Action<NoteContainer> UpdateNoteAction { get; set; }

        public static NotesAndHighlightsViewHolder Create(ViewGroup parent, NotesAndHighlightsViewModel viewModel)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_note_and_highlight, parent, false);
            return new NotesAndHighlightsViewHolder(view, viewModel);
        }

        public void UpdateData(NoteItem item)
        {
            // The item is stored before the text is set, so the TextChanged that setting fires
            // compares against the new item and hides Save.
            this.item = item;

            colorStrip.SetBackgroundColor(ColorOf(item));
            // With no topic only the subspecialty shows, otherwise "Subspecialty / Topic".
            path.Text = string.IsNullOrEmpty(item.TopicTitle)
                ? item.SubSpecialtyName
                : $"{item.SubSpecialtyName} / {item.TopicTitle}";
            text.Text = TextOf(item);
            // A highlight's text is the passage it marks, not one of the user's.
            text.Enabled = item.IsNote;
            // "d" is the short date pattern of the current culture.
            date.Text = item.ActionDate.ToLocalTime().ToString("d");
        }

        /// <summary>
        /// A highlight-only item shows the highlighted passage; anything that is a note shows its
        /// own text.
        /// </summary>
        private static string TextOf(NoteItem item) => item.IsHighlight && !item.IsNote ? item.HighlightText : item.Text;

        /// <summary>
        /// The row's note as a note of its kind, with the text typed in the row, dated now, and its
        /// files.
        /// </summary>
        private NoteContainer EditedNote()
        {
            NoteContainer container;
            Func<NoteFileItem, INoteAttachment> attachment;
            // Question and evidence items get their own containers and file types; any other
            // NoteType value is treated as a topic note.
            switch ((NoteType)item.NoteType)
            {
                case NoteType.TestQuestion:
                    container = new QuestionNoteContainer(new QuestionNote());
                    attachment = file => new QuestionNoteFile(file.NoteFileId);
                    break;
                case NoteType.Evidence:
                    container = new ArticleNoteContainer(new ArticleNote());
                    attachment = file => new ArticleNoteFile(file.NoteFileId);
                    break;
                default:
                    container = new TopicNoteContainer(new TopicNote());
                    attachment = file => new TopicNoteFile(file.NoteFileId);
                    break;
            }

            container.NoteType = (NoteType)item.NoteType;
            container.Note.NoteId = item.NoteId;
            container.Note.Text = text.Text;
            // The edit is stamped with local time, not UTC.
            container.Note.ActionDate = DateTime.Now;
            // A null file list adds no attachments.
            foreach (var file in item.NoteFileItems ?? Enumerable.Empty<NoteFileItem>())
            {
                var kept = attachment(file);
                kept.Name = file.Name;
                kept.BacketPath = file.BacketPath;
                kept.ImageThumbnailFileBacketPath = file.ImageThumbnailFileBacketPath;
                // Each file is copied field by field into the attachment type of the note's kind,
                // keeping its id.
                kept.UploadFileTypeId = file.UploadFileTypeId;
                container.Note.NoteAttachments.Add(kept);
            }

            return container;
        }

        private static Color ColorOf(NoteItem item)
        {
            // Uses the same kind mapping as EditedNote, so an unknown type falls back to the topic
            // colours.
            switch ((NoteType)item.NoteType)
            {
                case NoteType.TestQuestion:
                    return item.IsNote ? NotesConstants.QuestionNoteColor : NotesConstants.QuestionHighlightColor;
                case NoteType.Evidence:
                    return item.IsNote ? NotesConstants.ArticleNoteColor : NotesConstants.ArticleHighlightColor;
                default:
                    return item.IsNote ? NotesConstants.TopicNoteColor : NotesConstants.TopicHighlightColor;
            }
        }
    }
}
