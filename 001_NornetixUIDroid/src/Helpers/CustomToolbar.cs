/*
 * Wraps an AppCompat toolbar so that one action button either toggles the left drawer or triggers
 * back navigation, a profile icon toggles the right drawer by default, and a search view opens a
 * search dialog. The constructor looks up the child views, wires the click handlers, locks the
 * drawers against swipes and assigns the default profile action. Every fragment back-stack change
 * hides the soft keyboard and resets the profile action, so a custom ProfilePressAction lasts only
 * until the next navigation. The isMenuActive flag, set through SetMenuVisible, decides which
 * behaviour the action button uses.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;

using Nornetix.UI.Droid.Controls.Toolbars;
using Nornetix.UI.Droid.Features.Search;

using Toolbar = Android.Widget.Toolbar;
using UIResource = Nornetix.UI.Droid.Resource;


namespace Nornetix.UI.Droid.Helpers;

public class CustomToolbar : BaseToolbar
{
    /// <summary>
    /// Invoked on every profile icon click, so it must not be null then;
    /// RestoreDefaultProfileAction resets it to ToogleUserInfo.
    /// </summary>
    public Action ProfilePressAction { get; set; }

    public ImageView ProfileIcon;
    private readonly TextView titleView;
    private readonly LinearLayout toolbarAction;
    private readonly ImageView toolbarActionImage;
    private readonly DrawerLayout drawer;
    private readonly View leftDrawerView;
    private readonly View rightDrawerView;
    private readonly AppCompatActivity activity;
    private readonly View searchView;

    /// <summary>
    /// Loaded on first use and cached in menuIcon, so the drawable lookup happens only once.
    /// </summary>
    private Drawable MenuIcon => menuIcon ??= AndroidX.Core.Content.ContextCompat.GetDrawable(activity, UIResource.Drawable.menu);
    private Drawable menuIcon;
    private Drawable BackIcon => backIcon ??= AndroidX.Core.Content.ContextCompat.GetDrawable(activity, UIResource.Drawable.back);
    private Drawable backIcon;

    /// <summary>
    /// True makes the action button toggle the left drawer; false makes it trigger back navigation.
    /// </summary>
    private bool isMenuActive = true;

    public CustomToolbar(AndroidX.AppCompat.Widget.Toolbar toolbar, DrawerLayout drawer, View leftDrawerView, View rightDrawerView, AppCompatActivity activity) : base(toolbar)
    {
        this.activity = activity;

        toolbar?.SetBackgroundColor(Color.ParseColor(Core.Presentation.Common.UITheme.ColorSchema.NavigationBarBackground));

        titleView = toolbar.FindViewById<TextView>(UIResource.Id.toolbar_text);
        toolbarAction = toolbar.FindViewById<LinearLayout>(UIResource.Id.toolbar_action);
        toolbarActionImage = toolbar.FindViewById<ImageView>(UIResource.Id.toolbar_action_image);
        ProfileIcon = toolbar.FindViewById<ImageView>(UIResource.Id.toolbar_profile_image);
        searchView = toolbar.FindViewById<View>(UIResource.Id.toolbar_search);
        // Stays hidden until the Title setter runs for the first time.
        searchView.Visibility = ViewStates.Invisible;

        this.drawer = drawer;
        this.leftDrawerView = leftDrawerView;
        this.rightDrawerView = rightDrawerView;

        searchView.Click += SearchView_Click;
        ProfileIcon.Click += ProfileIcon_Click;
        toolbarAction.Click += ToolbarAction_Click;

        // Locking closed stops swipe gestures from opening either drawer, so they open only
        // through ToggleDrawer.
        drawer.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
        // A transparent scrim leaves the content undimmed while a drawer is open.
        drawer.SetScrimColor((int)Color.Transparent);

        // Assigns the default profile action before any click can reach ProfileIcon_Click.
        RestoreDefaultToolBarAction();
        UpdateToolbarHeight();

        // Runs on every push or pop of the fragment back stack, undoing any per-screen profile
        // action.
        activity.SupportFragmentManager.BackStackChanged += (sender, args) =>
        {
            HideAllInputs();
            RestoreDefaultToolBarAction();
        };
    }

    private void ToolbarAction_Click(object sender, EventArgs e)
    {
        // Going through the dispatcher lets registered back callbacks handle the press before the
        // default back behaviour.
        if (isMenuActive)
            ToggleMenu();
        else
            activity.OnBackPressedDispatcher.OnBackPressed();
    }

    public string Title
    {
        get => titleView.Text;
        set
        {
            titleView.Text = value;
            // Setting any title, even an empty one, makes the search view visible.
            searchView.Visibility = ViewStates.Visible;
        }
    }

    public void SetMenuVisible(bool isVisible)
    {
        isMenuActive = isVisible;
        // For example, SetMenuVisible(false) shows the back icon, and the next action click
        // navigates back.
        toolbarActionImage.SetImageDrawable(isMenuActive ? MenuIcon : BackIcon);
    }

    public void RestoreDefaultProfileAction()
    {
        ProfilePressAction = ToogleUserInfo;
        ProfileIcon.SetImageResource(UIResource.Drawable.icon1_1);
        // Tints the default icon white on top of the navigation bar colour.
        ProfileIcon.SetColorFilter(Color.White);
    }

    private void ProfileIcon_Click(object sender, EventArgs e)
    {
        ProfilePressAction();
    }

    private void ToogleUserInfo()
    {
        // With no right drawer view, the default profile action does nothing.
        if (rightDrawerView != null)
            ToggleDrawer(rightDrawerView);
    }

    private void ToggleMenu()
    {
        if (leftDrawerView != null)
            ToggleDrawer(leftDrawerView);
    }

    private void ToggleDrawer(View drawerView)
    {
        // This method is designed in a way such that both right and left drawers can be opened at the same time
        if (drawer.IsDrawerOpen(drawerView))
            drawer.CloseDrawer(drawerView);
        else
            drawer.OpenDrawer(drawerView);
    }

    private void RestoreDefaultToolBarAction()
    {
        RestoreDefaultProfileAction();
    }

    private void HideAllInputs()
    {
        // This method generates a crash if it isn't executed in the ui thread
        activity.RunOnUiThread(() =>
        {
            var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            // Uses the content view's window token, so the keyboard is hidden whichever view in
            // that window has focus.
            inputMethodManager.HideSoftInputFromWindow(activity.FindViewById(UIResource.Id.content).WindowToken, 0);
        });
    }

    private void SearchView_Click(object sender, EventArgs e)
    {
        View view = (View)sender;
        var dialog = new SearchDialog(activity, Resource.Style.SearchDIalog_Theme);
        // Clicks are re-enabled only on dismiss, so rapid taps cannot open a second dialog while
        // one is showing.
        dialog.OnDismiss += (_, _) => view.Clickable = true;
        view.Clickable = false;
        dialog.Show();
    }
}
