/*
 * Shows a note's non-image attachments in a list and turns a tap on a row into a RemoteFile passed
 * to a callback. The adapter filters out Image attachments for both its count and its row lookup,
 * so those two filters must stay identical for positions to line up. Each row view keeps a
 * NoteAttachmentViewHolder in its Tag. Binding copies the adapter's ViewAttachmentAction into the
 * holder and shows the attachment name. On a tap, the holder maps the upload type to a MIME string
 * and builds the RemoteFile from the attachment's path.
 */
using System.IO;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Note;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Controls.Notes
{
    public class NoteAttachmentsAdapter : BaseAdapter
    {
        #region Properties

        public System.Action<RemoteFile> ViewAttachmentAction { get; set; }
        #endregion
        private readonly Context _context;
        private readonly NoteActionResultPayload _payload;

        public NoteAttachmentsAdapter(Context context, NoteActionResultPayload payload)
        {
            _payload = payload;
            _context = context;
        }

        /// <summary>
        /// Re-runs the filter on every call. It must match the filter in GetView, or a position
        /// could point at the wrong attachment or past the end.
        /// </summary>
        public override int Count => _payload.NoteContainer.Note.NoteAttachments.Count(att => att.UploadFileTypeId != UploadFileType.Image);

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position itself, not an attachment. GetView looks attachments up by
            // position instead.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses a recycled row when one is supplied. Passing attachToRoot false leaves
            // attaching the view to the list.
            var viewHolder = convertView ?? LayoutInflater.From(_context).Inflate(Resource.Layout.item_note_attachment, parent, false);
            // ElementAt walks the filtered sequence. For example, with [Pdf, Image, Docx],
            // position 1 yields the Docx.
            var attachment = _payload.NoteContainer.Note.NoteAttachments
                .Where(att => att.UploadFileTypeId != UploadFileType.Image)
                .ElementAt(position);

            ResetViewUI(viewHolder, attachment);
            return viewHolder;
        }

        protected void ResetViewUI(View view, INoteAttachment model)
        {
            // A holder is created only for a freshly inflated view, so each view registers its
            // click listener once.
            if (!(view.Tag is NoteAttachmentViewHolder holder))
            {
                holder = new NoteAttachmentViewHolder(view);
                view.Tag = holder;
            }

            // Copied on every bind, so a callback assigned after a holder was created still
            // reaches recycled rows.
            holder.ViewAttachmentAction = this.ViewAttachmentAction;
            holder.UpdateData(model);
        } 
    }

    public class NoteAttachmentViewHolder : Java.Lang.Object, View.IOnClickListener
    {
        #region Properties
        public System.Action<RemoteFile> ViewAttachmentAction;

        /// <summary>
        /// Replaced on each UpdateData, so a click reports whichever attachment the row currently
        /// shows.
        /// </summary>
        private INoteAttachment _attachmentItem;
        private View _mainView;

        private TextView _attachmentName;
        #endregion

        public void OnClick(View v)
        {
            // Upload types other than Pdf, Pptx and Docx leave the MIME type empty.
            var documentType = string.Empty;
            switch (_attachmentItem.UploadFileTypeId)
            {
                case UploadFileType.Pdf:
                    documentType = FileMimeType.Pdf;
                    break;
                case UploadFileType.Pptx:
                    documentType = FileMimeType.Pptx;
                    break;
                case UploadFileType.Docx:
                    documentType = FileMimeType.Docx;
                    break;
            }

            // Filename and Url both come from BacketPath. The Uri constructor throws if the path
            // is not an absolute URI.
            var file = new RemoteFile
            {
                Id = _attachmentItem.NoteAttachmentId.ToString(),
                Filename = Path.GetFileName(_attachmentItem.BacketPath),
                Type = documentType,
                Url = new System.Uri(_attachmentItem.BacketPath)
            };

            ViewAttachmentAction?.Invoke(file);
        }

        public NoteAttachmentViewHolder(View view)
        {
            _mainView = view;
            _attachmentName = _mainView.FindViewById<TextView>(Resource.Id.tvAttachmentFilename);
            // The holder registers itself as the listener, which is why it derives from
            // Java.Lang.Object.
            _mainView.SetOnClickListener(this);
        }

        public void UpdateData(INoteAttachment attachment)
        {
            _attachmentItem = attachment;
            _attachmentName.Text = attachment.Name;
        }
    }
}
