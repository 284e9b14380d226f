/*
 * Shows one topic media entry (an image with an optional caption, or an embedded video) from two
 * fragment arguments: a flag and a JSON string. OnCreateView reads both and shows a busy state for
 * non-video entries. It then calls CreateImageView, which picks how to read the JSON and starts
 * loading. When the image has loaded, the loader calls CloseLoadingIndicator, which restores
 * visibility. Pause and resume are passed on to the video view when there is one.
 */
using System.Text.RegularExpressions;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Newtonsoft.Json;

namespace Nornetix.UI.Droid.Fragments
{
    public class TopicImageFragment : BaseFragment
    {
        /// <summary>
        /// Argument keys: the flag chooses MediaItem or ImageDescriptor reading, and the string
        /// holds the JSON that both paths read.
        /// </summary>
        public const string UseMediaItemKey = "useMediaItem";
        public const string Image = "image";
        private ViewGroup view;
        private ImageDescriptor image;
        private MediaItem mediaItem;
        private bool useMediaItem;
        private string json;
        private TextView imgTitle;
        private HackyPhotoView img;
        private Android.Webkit.WebView video;
        /// <summary>
        /// Set only for video entries and otherwise null, so the OnPause and OnResume forwarding
        /// does nothing for images.
        /// </summary>
        private VideoWebView videoView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = (ViewGroup)inflater.Inflate(Nornetix.UI.Droid.Resource.Layout.Fragment_TopicImage, container, false);
            img = view.FindViewById<HackyPhotoView>(Nornetix.UI.Droid.Resource.Id.imgContent);
            imgTitle = view.FindViewById<TextView>(Nornetix.UI.Droid.Resource.Id.imgTitle);
            video = view.FindViewById<Android.Webkit.WebView>(Nornetix.UI.Droid.Resource.Id.video);

            useMediaItem = Arguments.GetBoolean(UseMediaItemKey);
            json = Arguments.GetString(Image);

            // The JSON is read as a MediaItem even when the flag is false, because its Type
            // decides whether the busy state is shown.
            mediaItem = JsonConvert.DeserializeObject<MediaItem>(json);
     
            if (mediaItem.Type != MediaItemType.Video)
            {
                ShowLoadingIndicator();
                
            }
            CreateImageView();

            return view;
        }
        
        private void CreateImageView()
        {
            if (useMediaItem)
            {
                if (mediaItem.Properties != null)
                {
                    // Without a Description property the caption is cleared. If Properties is
                    // null, the caption keeps whatever text the layout gave it.
                    imgTitle.Text = mediaItem.Properties.ContainsKey("Description")
                        ? mediaItem.Description()
                        : string.Empty;

                }

                if (mediaItem.Type == MediaItemType.Video)
                {
                    videoView = new VideoWebView(video, false);
                    // Videos skip the busy state and the image callback, so nothing else changes
                    // visibility on this path.
                    img.Visibility = ViewStates.Gone;
                    videoView.LoadVideo(mediaItem?.Video);
                }
                else
                {
                    img.GetImageBitmapFromUrl(mediaItem.Url, CloseLoadingIndicator);
                }
            }
            else
            {
                image = JsonConvert.DeserializeObject<ImageDescriptor>(json);
                // Strips markup with a lazy match, so "<b>Sea</b> view" becomes "Sea view".
                imgTitle.Text = image.Title != null ? Regex.Replace(image.Title, "<.*?>", string.Empty) : string.Empty;
                img.GetImageBitmapFromUrl(image.Url, CloseLoadingIndicator);
            }
        }

        private void ShowLoadingIndicator()
        {
            Activity?.RunOnUiThread(() => 
            {
                view.SetBusy();
                // Invisible rather than Gone keeps the space of these views in the layout while
                // the busy state shows.
                img.Visibility = ViewStates.Invisible;
                imgTitle.Visibility = ViewStates.Invisible;

            });
            
        }
        
        private void CloseLoadingIndicator()
        {
            Activity?.RunOnUiThread(() =>
            {
                view.SetNormal();
                img.Visibility = ViewStates.Visible;

                // The caption is shown only when its source text is non-empty. For an
                // ImageDescriptor this checks the raw Title, not the stripped one.
                if (!string.IsNullOrEmpty(!useMediaItem ? image?.Title : mediaItem?.Description()))
                {
                    imgTitle.Visibility = ViewStates.Visible;
                }
                
            });

        }
        
        public override void OnPause()
        {
            videoView?.OnPause();
            base.OnPause();
        }

        public override void OnResume()
        {
            videoView?.OnResume();
            base.OnResume();
        }
    }
}
