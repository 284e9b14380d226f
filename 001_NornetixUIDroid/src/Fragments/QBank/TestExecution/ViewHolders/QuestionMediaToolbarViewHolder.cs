/*
 * Finds, once, the views of a question's media toolbar: the toggle icon, the media block, its
 * slides container, the image pager and the close button. MediaSlides is searched within
 * MediaBlock, while the other views are found from the item view.
 */
using Android.Views;
using Nornetix.UI.Droid.Controls;
using Android.Widget;

namespace Nornetix.UI.Droid.Fragments.QBank.TestExecution.ViewHolders
{
    public class QuestionMediaToolbarViewHolder
    {
        public View ItemView { get; }
        public ImageView ToggleMediaBlock { get; }
        public View MediaBlock { get; }
        public View MediaSlides { get; }
        public CustomViewPager ImageViewPager { get; }
        public ImageButton CloseMediaBlockButton { get; }

        public QuestionMediaToolbarViewHolder(View itemView)
        {
            ItemView = itemView;
            ToggleMediaBlock = ItemView.FindViewById<ImageView>(Resource.Id.toggle_media_visibility);
            MediaBlock = ItemView.FindViewById(Resource.Id.media_block);
            MediaSlides = MediaBlock.FindViewById(Resource.Id.linearLayoutImagesContent);
            ImageViewPager = ItemView.FindViewById<CustomViewPager>(Resource.Id.pager);
            CloseMediaBlockButton = ItemView.FindViewById<ImageButton>(Resource.Id.closeMediaBlockButton);
        }

        public void ResetView()
        {
            // Only the toggle icon's rotation is reset; visibility and pager state are left
            // unchanged.
            ToggleMediaBlock.Rotation = 0;
        }
    }
}
