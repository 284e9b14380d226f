/*
 * Shows a note's image attachments as RecyclerView thumbnails and raises a RemoteFile when one is
 * tapped. ItemCount and OnBindViewHolder both keep only UploadFileType.Image entries, so position
 * n is the n-th image. OnCreateViewHolder delegates to ImageAttachmentViewHolder.Create, which
 * sizes each item from the parent's measured width. Bind swaps the holder's click handler so a
 * recycled holder reports only its current attachment, then loads the thumbnail when a path
 * exists.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation;
using System.Linq;
using System.IO;
using Android.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls.Notes
{
    public class NoteImageAttachmentsAdapter : RecyclerView.Adapter
    {
        public System.Action<RemoteFile> ViewAttachmentAction { get; set; }

        Context context;
        NoteActionResultPayload payload;

        public NoteImageAttachmentsAdapter(Context context, NoteActionResultPayload payload)
        {
            this.context = context;
            this.payload = payload;
        }

        /// <summary>
        /// Must use the same filter as OnBindViewHolder, or positions would not line up.
        /// </summary>
        public override int ItemCount => payload.NoteContainer.Note.NoteAttachments.Where(att => att.UploadFileTypeId == UploadFileType.Image).Count();

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // OnCreateViewHolder only returns ImageAttachmentViewHolder, so this cast matches
            // every holder this adapter creates.
            var attachmentHolder = holder as ImageAttachmentViewHolder;
            var attachment = payload.NoteContainer.Note.NoteAttachments
                .Where(att => att.UploadFileTypeId == UploadFileType.Image)
                .ElementAt(position);

             attachmentHolder.Bind(attachment);
             // The click lambda reads this field at tap time, so assigning it after Bind still
             // takes effect.
             attachmentHolder.ViewAttachmentAction = this.ViewAttachmentAction;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return ImageAttachmentViewHolder.Create(parent);
        }
    }

    public class ImageAttachmentViewHolder : RecyclerView.ViewHolder
    {
        public System.Action<RemoteFile> ViewAttachmentAction;
        public ImageView ImageAttachmentThumbnail { get; private set; }

        /// <summary>
        /// Kept so the previous handler can be unsubscribed. Otherwise each rebind would add
        /// another handler, and one tap would fire for every attachment the holder ever showed.
        /// </summary>
        private System.EventHandler _clickHandler;

        private ImageAttachmentViewHolder(View itemView) : base(itemView)
        {
            ImageAttachmentThumbnail = itemView.FindViewById<ImageView>(Resource.Id.imgAttachmentImageItem);
        }

        public static ImageAttachmentViewHolder Create(ViewGroup parent, bool spacing = false)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_image_attachment, parent, false);
            // Height is a quarter of the parent's width. For example, an 800px-wide parent gives
            // 200px items.
            int itemHeight = parent.MeasuredWidth / 4;
            // Inflating against the parent gives the view layout parameters of the parent's type,
            // which are edited and reassigned here.
            var paramsRV = view.LayoutParameters;
            paramsRV.Height = itemHeight;
            view.LayoutParameters = paramsRV;
            return new ImageAttachmentViewHolder(view);
        }

        public void Bind(Core.BusinessLogic.Note.INoteAttachment attachment)
        {
            if (_clickHandler != null)
            {
                ItemView.Click -= _clickHandler;
            }

            // The lambda captures this call's attachment, which is why the old handler is removed
            // above.
            _clickHandler = (sender, args) =>
            {
                var imageFile = new RemoteFile
                {
                    Id = attachment.NoteAttachmentId.ToString(),
                    Filename = Path.GetFileName(attachment.BacketPath),
                    Type = "",
                    Url = new System.Uri(attachment.BacketPath)
                };

                ViewAttachmentAction?.Invoke(imageFile);
            };
            ItemView.Click += _clickHandler;

            // Without a thumbnail path the ImageView is left untouched, so a recycled holder keeps
            // its previous image.
            if (!string.IsNullOrEmpty(attachment.ImageThumbnailFileBacketPath))
            {
                ImageAttachmentThumbnail.GetImageBitmapFromUrl(attachment.ImageThumbnailFileBacketPath);
            }
        }
    }
}
