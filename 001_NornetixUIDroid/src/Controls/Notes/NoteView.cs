/*
 * Draws one note as a white, bordered card showing its date, attachment count with an icon, and
 * text. The constructor inflates item_note into the view and applies a grey border. Only when a
 * model is given does it set the id and top position and fill the child views. SetSelectState
 * switches the border and text between a caller-supplied highlight color and the default greys.
 * NoteModel and TopPosition are stored for callers, and ResetModel swaps the model without
 * redrawing.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Notes;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;


namespace Nornetix.UI.Droid.Controls.Notes
{
    public class NoteView : ConstraintLayout
    {
        public TextView NoteActionDate { get; private set; }
        public TextView NoteAttachmentCount { get; private set; }
        public ImageView NoteAttachmentIcon { get; private set; }
        public TextView NoteText { get; private set; }
        public NoteContainer NoteModel { get; private set; }
        /// <summary>
        /// Only stored here; set by the constructor or InitTopPosition and read by callers.
        /// </summary>
        public int TopPosition { get; private set; }

        public NoteView(Context context, NoteContainer noteModel, int id, int topPosition) : base(context)
        {
            Initialize(context, noteModel, id, topPosition);
        }

        private void Initialize(Context context, NoteContainer noteModel, int id, int topPosition)
        {
            // Using this view as the root attaches the layout's children to it, so the
            // FindViewById calls below search them.
            Inflate(context, Resource.Layout.item_note, this);
            SetBorderColor(Color.ParseColor("#D6D6D6"));

            // With a null model, the text and icon properties stay null and Id is not assigned.
            if(noteModel != null)
            {
                NoteModel = noteModel;
                Id = id;
                InitTopPosition(topPosition);
                NoteActionDate = FindViewById<TextView>(Resource.Id.NoteActionDate);
                NoteActionDate.Text = noteModel.Note.ActionDate.NoteLocalTimestamp();
                NoteAttachmentCount = FindViewById<TextView>(Resource.Id.NoteAttachmentCount);
                NoteAttachmentIcon = FindViewById<ImageView>(Resource.Id.NoteAttachmentIcon);

                if(noteModel.Note.NoteAttachments.Count > 0)
                {
                    NoteAttachmentIcon.Visibility = NoteAttachmentCount.Visibility = ViewStates.Visible;
                    // Counts every attachment, images included. For example, two PDFs and three
                    // images show "5".
                    NoteAttachmentCount.Text = noteModel.Note.NoteAttachments.Count.ToString();
                }
                else
                {
                    // Invisible, unlike Gone, keeps the views' space so the layout does not shift.
                    NoteAttachmentIcon.Visibility = NoteAttachmentCount.Visibility = ViewStates.Invisible;
                }

                NoteText = FindViewById<TextView>(Resource.Id.NoteText);
                NoteText.Text = noteModel.Note.Text;
            }     
        }

        private void SetBorderColor(Color color)
        {
            // A new drawable replaces the whole Background each time: a white fill with a stroke
            // whose width is GetPx(1).
            GradientDrawable drawable = new GradientDrawable();
            drawable.SetColor(Color.White);
            drawable.SetStroke(Context.GetPx(1), color);

            Background = drawable;
        }

        public void InitTopPosition(int positionY)
        {
            TopPosition = positionY;
        }

        public void ResetModel(NoteContainer note)
        {
            // Replaces only the model; the displayed date, count and text are not refreshed.
            NoteModel = note;
        }
        public bool IsSelected { get; private set; }
        /// <summary>
        /// Selected uses the given color for both border and text. Deselected restores border
        /// #D6D6D6 and text #333333.
        /// </summary>
        public void SetSelectState(bool selected, Color articleNoteColor)
        {
            IsSelected = selected;
            if (IsSelected)
            {
                SetBorderColor(articleNoteColor);
                NoteText.SetTextColor(articleNoteColor);
            } else
            {
                SetBorderColor(Color.ParseColor("#D6D6D6"));
                NoteText.SetTextColor(Color.ParseColor("#333333"));
            }
        }
    }
}
