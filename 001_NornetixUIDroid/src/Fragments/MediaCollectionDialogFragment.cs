/*
 * Shows a list of media items full screen in a dialog. It hosts a TopicImagePagerFragment inside a
 * black FrameLayout whose id is dialog_content. Create stores the list and start index in fields,
 * and OnCreate adds the pager child only on first creation. On recreation OnCreate reuses the
 * child the child fragment manager restored, and in both cases it routes the pager's close request
 * to Dismiss. Every dismissal goes through OnDismiss, which then calls Dismissed.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Fragments
{
    /// <summary>
    /// A DialogFragment that displays a collection of media items.
    /// </summary>
    public class MediaCollectionDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        private System.Collections.Generic.IList<MediaItem> items;
        /// <summary>
        /// The index the pager opens at. Neither field is saved in arguments or state, so after
        /// recreation both are defaults, and the restored child fragment is reused instead.
        /// </summary>
        private int current;

        /// <summary>
        /// Called once the dialog is closed (back, its close button or Dismiss).
        /// </summary>
        public System.Action Dismissed { get; set; }

        /// <summary>
        /// Creates a dialog that displays the given media items, opened at the item at current.
        /// </summary>
        public static MediaCollectionDialogFragment Create(System.Collections.Generic.IList<MediaItem> items, int current = 0)
        {
            return new MediaCollectionDialogFragment
            {
                items = items,
                current = current
            };
        }

        /// <inheritdoc/>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetStyle(StyleNormal, Resource.Style.Theme_Fullscreen);

            TopicImagePagerFragment fragment;

            // Find the existing fragment if it's not a new creation
            if (savedInstanceState == null)
            {
                // A null list becomes an empty collection, so the pager always receives a list.
                fragment = new TopicImagePagerFragment(items ?? [], current);
                ChildFragmentManager.BeginTransaction()
                    .Add(Resource.Id.dialog_content, fragment)
                    .Commit();
            }
            else
            {
                fragment = (TopicImagePagerFragment)ChildFragmentManager.FindFragmentById(Resource.Id.dialog_content);
            }

            // Assigned on every OnCreate because a restored child is a new instance with no
            // handler set.
            fragment.OnClose = _ =>
            {
                Dismiss();
                return true;
            };
        }

        /// <inheritdoc/>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.Window.AddFlags(WindowManagerFlags.TranslucentStatus);
            // The fade is used only for the first show, not after recreation.
            if (savedInstanceState == null)
            {
                dialog.Window.SetWindowAnimations(Resource.Style.DialogAnimation_Fade);
            }
            dialog.ShowEvent += (sender, args) =>
            {
                // Once shown, the window switches to the pull-left animations, which govern its
                // later transitions such as closing.
                dialog.Window.SetWindowAnimations(Resource.Style.DialogAnimation_PULL_LEFT);
            };

            return dialog;
        }

        /// <inheritdoc/>
        public override void OnDismiss(Android.Content.IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Runs for back, the pager's close request and direct Dismiss calls alike.
            Dismissed?.Invoke();
        }

        /// <inheritdoc/>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = new FrameLayout(Context);
            // This id must match the container used in OnCreate's transaction, so the pager's view
            // is placed in this layout.
            view.Id = Resource.Id.dialog_content;
            view.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(
                Android.Views.ViewGroup.LayoutParams.MatchParent,
                Android.Views.ViewGroup.LayoutParams.MatchParent);
            view.Background = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Black);
            view.SetFitsSystemWindows(true);

            return view;
        }
    }
}
