/*
 * Shows a single question image or video inside a fragment, with a busy state while the image
 * loads. The media comes from a constructor, or, after re-creation, from JSON that
 * OnSaveInstanceState stores under one of two bundle keys. The image takes precedence over the
 * video both when saving and when choosing a branch in OnCreateView. For an image, the bitmap is
 * fetched from its link and CloseLoadingIndicator runs when it finishes. For a video, the web view
 * is wrapped in VideoWebView, the image is hidden, and pause and resume are forwarded to it.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using Nornetix.UI.Droid.Adapters.QBank.TestExecution;
using Nornetix.UI.Droid.Helpers;
using System;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Newtonsoft.Json;
using Nornetix.Core.Presentation.QBank;

namespace Nornetix.UI.Droid.Fragments.QBank.TestExecution
{
    public class MediaFragment : BaseFragment
    {
        /// <summary>
        /// OnCreateView checks which of these keys the saved bundle holds to pick the image or
        /// video branch.
        /// </summary>
        public static string BundleFragmentImageKey = "Image"; 
        public static string BundleFragmentVideoKey = "Video";
        public QuestionImage Image { get; set; }
        public QuestionVideo Video { get; set; }
        /// <summary>
        /// Root of the inflated layout; the loading indicator lambdas call SetBusy and SetNormal on
        /// it, so they need OnCreateView to have run first.
        /// </summary>
        Android.Views.ViewGroup view;
        private ImageView img;
        private VideoWebView videoView;

        /// <summary>
        /// Used on re-creation, when neither Image nor Video is set and the media is read back from
        /// the saved bundle.
        /// </summary>
        public MediaFragment()
        {

        }

        public MediaFragment(QuestionImage image)
        {
            Image = image;
        }
        public MediaFragment(QuestionVideo video)
        {
            Video = video;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with a null root, so the container's layout parameters are not applied to
            // it.
            view = (Android.Views.ViewGroup)inflater.Inflate(Resource.Layout.activity_question_media, null);
            img = view.FindViewById<ImageView>(Resource.Id.image);
            // Runs before either branch, so the video branch has to undo it with SetNormal and
            // hide the image itself.
            ShowLoadingIndicator();
            // && binds tighter than ||, so this branch runs when Image is set or when the saved
            // bundle holds the image key.
            if (Image != null || savedInstanceState != null && savedInstanceState.ContainsKey(BundleFragmentImageKey))
            {
                // After re-creation Image is null, so the JSON written by OnSaveInstanceState is
                // read back; with no saved state there is nothing to read.
                if (Image?.Link == null)
                {
                    string imageFragmentJson = savedInstanceState?.GetString(BundleFragmentImageKey);

                    if (!string.IsNullOrEmpty(imageFragmentJson))
                    {
                        Image = JsonConvert.DeserializeObject<QuestionImage>(imageFragmentJson);
                    }
                }

                // CloseLoadingIndicator is the completion callback, which returns the layout to
                // normal and makes the image visible.
                img.GetImageBitmapFromUrl(Image.Link, CloseLoadingIndicator);
            }
            else if (Video != null || savedInstanceState != null && savedInstanceState.ContainsKey(BundleFragmentVideoKey))
            {
                // A video with no thumbnail URL counts as missing, so the saved JSON is read
                // instead.
                if (Video?.VideoContent?.ThumbnailUrl == null)
                {
                    string videoFragmentJson = savedInstanceState?.GetString(BundleFragmentVideoKey);

                    if (!string.IsNullOrEmpty(videoFragmentJson))
                    {
                        Video = JsonConvert.DeserializeObject<QuestionVideo>(videoFragmentJson);
                    }
                }

                // Only this branch creates videoView, so it stays null for images, which is why
                // OnPause and OnResume use ?.
                videoView = new VideoWebView(view.FindViewById<Android.Webkit.WebView>(Resource.Id.videoWebContainer), false);
                view.SetNormal();
                img.Visibility = ViewStates.Gone;

                videoView.LoadVideo(Video?.VideoContent);
            }

            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Only one item is saved; if both are set, the image wins, in the same order
            // OnCreateView checks them.
            if (Image != null)
            {
                outState.PutString(BundleFragmentImageKey, JsonConvert.SerializeObject(Image));
                return;
            }
            
            if (Video != null)
            {
                outState.PutString(BundleFragmentVideoKey, JsonConvert.SerializeObject(Video));
            }
        }
        
        public void ShowLoadingIndicator()
        {
            // Does nothing when the fragment has no activity, since Activity is then null.
            Activity?.RunOnUiThread(() =>
            {
                view.SetBusy();
                // Invisible rather than Gone, so the image keeps its layout space while the busy
                // state shows.
                img.Visibility = ViewStates.Invisible;
            });
        }

        public void CloseLoadingIndicator()
        {
            Activity?.RunOnUiThread(() =>
            {
                view.SetNormal();
                img.Visibility = ViewStates.Visible;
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
