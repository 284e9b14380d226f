using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.BusinessLogic.NotesAndHighlights.Enums;
using Nornetix.Core.Data.NotesAndHighlights;
using Nornetix.Core.Presentation.Notes;

namespace Nornetix.UI.Droid.Features.Notes
{
    /// <summary>
    /// Row of one note or highlight: a strip in the colour of its kind (topic, question or article;
    /// note or highlight), where it was made, its text and date. Tapping the row opens it; the
    /// delete button asks before deleting.
    /// </summary>
    public class NotesAndHighlightsViewHolder : RecyclerView.ViewHolder
    {
        private readonly NotesAndHighlightsViewModel viewModel;
        private readonly View colorStrip;
        private readonly TextView path;
        private readonly TextView text;
        private readonly TextView date;
        private readonly View deleteButton;
        private NoteItem item;

        private NotesAndHighlightsViewHolder(View itemView, NotesAndHighlightsViewModel viewModel) : base(itemView)
        {
            this.viewModel = viewModel;
            colorStrip = itemView.FindViewById(Resource.Id.note_color);
            path = itemView.FindViewById<TextView>(Resource.Id.note_path);
            text = itemView.FindViewById<TextView>(Resource.Id.note_text);
            date = itemView.FindViewById<TextView>(Resource.Id.note_date);
            deleteButton = itemView.FindViewById(Resource.Id.note_delete);

            itemView.Click += (sender, args) => viewModel.ShowNote.Execute(item);
            deleteButton.Click += (sender, args) => viewModel.DeleteNoteOrHighlightWithConfirmationCommand.Execute(item);
        }

        public Action<NoteContainer> UpdateNoteAction { get; set; }

        public static NotesAndHighlightsViewHolder Create(ViewGroup parent, NotesAndHighlightsViewModel viewModel)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_note_and_highlight, parent, false);
            return new NotesAndHighlightsViewHolder(view, viewModel);
        }

        public void UpdateData(NoteItem item)
        {
            this.item = item;

            colorStrip.SetBackgroundColor(ColorOf(item));
            path.Text = string.IsNullOrEmpty(item.TopicTitle)
                ? item.SubSpecialtyName
                : $"{item.SubSpecialtyName} / {item.TopicTitle}";
            text.Text = item.IsHighlight && !item.IsNote ? item.HighlightText : item.Text;
            date.Text = item.ActionDate.ToLocalTime().ToString("d");
        }

        private static Color ColorOf(NoteItem item)
        {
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
