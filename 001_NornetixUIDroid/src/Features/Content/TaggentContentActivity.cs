/*
 * Hosts the tagged-content submenu screen. On a first creation it places the submenu fragment in
 * the container, then sets a localized title and wires the back and search taps. It also listens
 * to layout transitions, turning the Changing animation on when a transition starts and off when
 * it ends, so only transition-driven changes animate.
 */
using Android.Animation;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Transitions;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.UI.Droid.Activities;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Features.Search;

namespace Nornetix.UI.Droid.Features.Content
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, Label = "TaggentContentActivity")]
    [NavigatableActivity(typeof(Core.Presentation.Content.TaggentContentSubmenuViewModel))]
    public class TaggentContentActivity : BaseActivity, LayoutTransition.ITransitionListener
    {
        private ImageView backButton;
        private TextView title;
        private View searchView;

        /// <summary>
        /// Disabling Changing once a transition ends stops later ordinary layout changes from
        /// animating until the next transition starts.
        /// </summary>
        public void EndTransition(LayoutTransition transition, ViewGroup container, View view, [GeneratedEnum] LayoutTransitionType transitionType)
        {
            transition.DisableTransitionType(LayoutTransitionType.Changing);
        }

        public void StartTransition(LayoutTransition transition, ViewGroup container, View view, [GeneratedEnum] LayoutTransitionType transitionType)
        {
            transition.EnableTransitionType(LayoutTransitionType.Changing);
            // Enable changing transition just before a fragment added transition occurs to make the
            // adding fragment scales in its layout gradually.
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.fragment_taggedContent_container);

            // Runs only on a fresh start, because after recreation the fragment manager restores
            // the fragment it already had, and adding it again would stack a second copy.
            if (savedInstanceState == null)
                SupportFragmentManager.SetFragment<TaggentContentSubmenuFragment, Core.Presentation.Content.TaggentContentSubmenuViewModel>(Resource.Id.container);

            title = FindViewById<TextView>(Resource.Id.activity_title);
            title.Text = Localizer.Localize("TaggedContent");

            backButton = FindViewById<ImageView>(Resource.Id.back_button);
            backButton.Click += BackButtonClick;

            // Looks up the same view id as the title, so tapping the title is what opens the
            // search dialog.
            searchView = FindViewById<View>(Resource.Id.activity_title);
            searchView.Click += SearchView_Click;
        }

        protected override void OnDestroy()
        {
            backButton.Click -= BackButtonClick;
            base.OnDestroy();
        }

        private void BackButtonClick(object sender, System.EventArgs e)
        {
            OnBackPressed();
        }

        private void SearchView_Click(object sender, System.EventArgs e)
        {
            // A new dialog, styled with the search dialog theme, is built on every tap.
            var dialog = new SearchDialog(this, Resource.Style.searchDialog);
            dialog.Show();
        }
    }
}
