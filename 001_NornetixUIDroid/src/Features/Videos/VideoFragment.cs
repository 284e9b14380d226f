/*
 * Runs a video's screen from its view model. `OnCreateView` looks up the views and wires the
 * button handlers. `OnViewCreated` then binds load state, title, video content, the active tab,
 * self progress, the tag, and the polls. `ActiveTab` drives both popups from a single value, so
 * opening one tab closes the other: `Comments` adds the comments popup, and `Polls` shows the
 * panel holding a `CasePollFragment`. Handlers that are named methods are attached in the bind
 * methods and detached in `OnDestroyView`, because these event subscriptions are not held in
 * `Bindings`. The player follows the fragment's pause and resume.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Videos;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Helpers.ViewHelpers.BottomBar;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Controls.PassPeak;

namespace Nornetix.UI.Droid.Features.Videos;

/// <summary>
/// A video's screen: the state of loading it, its title, its player (the video's embedded player in
/// a web view, started as the video loads) and text, and the comments button, which opens the
/// comments tab as a popup over the screen; closing the popup closes the tab. Its self progress
/// and tag, and the Polls tab (CasePollFragment over the video's polls in a panel, whose button
/// reads VOTE or the responses, PollsBottomBarButton; the panel's Close closes the tab).
/// </summary>
[NavigatableFragment(typeof(VideoViewModel))]
public class VideoFragment : BaseViewModelFragment2<VideoViewModel>, INavigationItemHost, ICommentsPopupHost
{
    /// <summary>
    /// The view fields are declared non-null but are assigned only in OnCreateView, so nothing may
    /// touch them before that call.
    /// </summary>
    private TextView title = null!;
    private TextView body = null!;
    private Button commentsButton = null!;
    private VideoWebView player = null!;
    private SelfMasteryCircleProgressIndicator selfProgress = null!;
    private CheckBox tagged = null!;
    private ViewGroup pollsButtonView = null!;
    private PollsBottomBarButton pollsButton = null!;
    private View pollsPanel = null!;
    private Button pollsClose = null!;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_video, container, false)!;
        title = view.FindViewById<TextView>(Resource.Id.video_title)!;
        body = view.FindViewById<TextView>(Resource.Id.video_body)!;
        // The web view is wrapped once per view; video content is loaded into it later, when the
        // Video binding fires.
        player = new VideoWebView(view.FindViewById<WebView>(Resource.Id.video_player)!, true);
        commentsButton = view.FindViewById<Button>(Resource.Id.video_comments_button)!;
        commentsButton.Text = Localizer.Localize("Comments");
        // A named handler rather than a lambda, so OnDestroyView can detach it.
        commentsButton.Click += CommentsButton_Click;

        selfProgress = view.FindViewById<SelfMasteryCircleProgressIndicator>(Resource.Id.video_self_progress)!;
        tagged = view.FindViewById<CheckBox>(Resource.Id.video_tagged)!;
        tagged.Text = Localizer.Localize("Tag");
        pollsButtonView = view.FindViewById<ViewGroup>(Resource.Id.video_polls_button)!;
        view.FindViewById<TextView>(Resource.Id.video_polls_title)!.Text = Localizer.Localize("Polls");
        pollsButton = new PollsBottomBarButton(pollsButtonView, view.FindViewById<TextView>(Resource.Id.video_polls_count)!, null);
        pollsPanel = view.FindViewById(Resource.Id.video_polls_panel)!;
        pollsClose = view.FindViewById<Button>(Resource.Id.video_polls_close)!;
        pollsClose.Text = GetString(Resource.String.case_tab_close);
        return view;
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        BindTopicAndPassPeak(view);

        Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
            .WhenSourceChanges(() => View!.ShowStateOf(ViewModel.Load)));
        Bindings.Add(this.SetBinding(() => ViewModel.Title)
            .WhenSourceChanges(() =>
            {
                title.Text = ViewModel.Title;
                // The navigation title follows the video title, so the host's bar and the
                // on-screen title never disagree.
                NavigationItem.Title = ViewModel.Title;
            }));
        Bindings.Add(this.SetBinding(() => ViewModel.Video)
            .WhenSourceChanges(() =>
            {
                // Until the video has loaded, Video is null and the body and player keep their
                // previous content.
                if (ViewModel.Video == null)
                    return;

                body.Text = ViewModel.Video.Body;
                player.LoadVideo(ViewModel.Video.Content);
            }));
        // This binding and the polls binding in BindProgressTagAndPolls both follow ActiveTab.
        // Switching to Polls therefore also removes the comments popup, and the reverse closes the
        // polls panel.
        Bindings.Add(this.SetBinding(() => ViewModel.ActiveTab)
            .WhenSourceChanges(() => ShowComments(ViewModel.ActiveTab == VideoTab.Comments)));

        BindProgressTagAndPolls();
    }

    public override void OnPause()
    {
        // The player is paused before the base pause and resumed after the base resume, mirroring
        // each other.
        player.OnPause();
        base.OnPause();
    }

    public override void OnResume()
    {
        base.OnResume();
        player.OnResume();
    }

    public override void OnDestroyView()
    {
        // The unbinding happens before base.OnDestroyView, while the view model and views are
        // still reachable.
        commentsButton.Click -= CommentsButton_Click;
        UnbindProgressTagAndPolls();
        base.OnDestroyView();
    }

    private void CommentsButton_Click(object? sender, System.EventArgs e)
    {
        ViewModel.OpenTab.Execute(VideoTab.Comments);
    }

    /// <summary>
    /// Opens the comments popup in its container over the screen, or removes it.
    /// </summary>
    private void ShowComments(bool show) => ChildFragmentManager.ShowFragment<CommentsPopupFragment>(Resource.Id.video_comments_popup, show);

    /// <summary>
    /// Every comments popup hosted here gets the same CommentsPopup model, whichever fragment asks.
    /// </summary>
    public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

    #region Self progress, tag and polls

    private void BindProgressTagAndPolls()
    {
        selfProgress.SetProgressType(ProgressType.Self);
        Bindings.Add(selfProgress.Circle.Bind(ViewModel.SelfProgress));
        Bindings.Add(selfProgress.Bind(ViewModel.IsTagged));
        // IsTagged.Value is compared with true, so a value that is not true (including null) shows
        // the box unchecked.
        Bindings.Add(this.SetBinding(() => ViewModel.IsTagged.Value)
            .WhenSourceChanges(() => tagged.Checked = ViewModel.IsTagged.Value == true));
        Bindings.Add(this.SetBinding(() => ViewModel.ActiveTab)
            .WhenSourceChanges(() => ShowPolls(ViewModel.ActiveTab == VideoTab.Polls)));

        // The button's status is recomputed from three sources: the poll count through a binding,
        // and WaitingForVote and ResponsesTotal through their Changed events.
        Bindings.Add(this.SetBinding(() => ViewModel.PollCollection.Count).WhenSourceChanges(ShowPollsStatus));
        ViewModel.PollCollection.WaitingForVote.Changed += Polls_WaitingChanged;
        ViewModel.PollCollection.ResponsesTotal.Changed += Polls_TotalChanged;

        // These handlers are named methods so that UnbindProgressTagAndPolls can remove exactly
        // the same delegates.
        tagged.CheckedChange += Tagged_CheckedChange;
        pollsButtonView.Click += PollsButton_Click;
        pollsClose.Click += PollsClose_Click;
    }

    private void UnbindProgressTagAndPolls()
    {
        ViewModel.PollCollection.WaitingForVote.Changed -= Polls_WaitingChanged;
        ViewModel.PollCollection.ResponsesTotal.Changed -= Polls_TotalChanged;
        tagged.CheckedChange -= Tagged_CheckedChange;
        pollsButtonView.Click -= PollsButton_Click;
        pollsClose.Click -= PollsClose_Click;
    }

    private void Polls_WaitingChanged(object? sender, bool e) => ShowPollsStatus();

    private void Polls_TotalChanged(object? sender, int e) => ShowPollsStatus();

    /// <summary>
    /// The Polls tab's button reads VOTE until every poll is voted, then the responses.
    /// </summary>
    private void ShowPollsStatus()
    {
        // The voted flag is the negation of WaitingForVote. For example, WaitingForVote false with
        // 12 responses shows 12 responses rather than VOTE.
        pollsButton.SetVotedStatus(!ViewModel.PollCollection.WaitingForVote.Value, ViewModel.PollCollection.ResponsesTotal.Value);
    }

    /// <summary>
    /// The video's polls, one page each, in the tab's panel.
    /// </summary>
    private void ShowPolls(bool show)
    {
        pollsPanel.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
        // The container's current fragment decides the action. Showing replaces it only when it is
        // not already a CasePollFragment, so repeated ActiveTab notifications do not rebuild the
        // polls. Hiding removes whatever fragment is there, and an empty container is left alone.
        var polls = ChildFragmentManager.FindFragmentById(Resource.Id.video_polls_container);
        if (show && polls is not CasePollFragment)
            ChildFragmentManager.BeginTransaction().Replace(Resource.Id.video_polls_container, new CasePollFragment(ViewModel.PollCollection)).Commit();
        else if (!show && polls != null)
            ChildFragmentManager.BeginTransaction().Remove(polls).Commit();
    }

    private void Tagged_CheckedChange(object? sender, CompoundButton.CheckedChangeEventArgs e)
    {
        // Setting Checked from the IsTagged binding raises CheckedChange again; writing only when
        // the value differs stops that echo from reassigning the view model.
        if (ViewModel.IsTagged.Value != e.IsChecked)
            ViewModel.IsTagged.Value = e.IsChecked;
    }

    private void PollsButton_Click(object? sender, System.EventArgs e) => ViewModel.OpenTab.Execute(VideoTab.Polls);

    /// <summary>
    /// Closing goes through CloseTab, so the panel is hidden by the ActiveTab binding rather than
    /// directly.
    /// </summary>
    private void PollsClose_Click(object? sender, System.EventArgs e) => ViewModel.CloseTab.Execute(null);

    #endregion

    #region Topic link and PassPeak

    /// <summary>
    /// The topic the video belongs to (a tap opens it) and its PassPeak panel.
    /// </summary>
    private void BindTopicAndPassPeak(View view)
    {
        var topicLink = view.FindViewById<TopicLinkView>(Resource.Id.video_topic_link)!;
        // The topic link is redrawn each time TopicLink changes, and the PassPeak panel's binding
        // joins Bindings with the others.
        Bindings.Add(this.SetBinding(() => ViewModel.TopicLink).WhenSourceChanges(() => topicLink.Show(ViewModel.TopicLink)));
        Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.video_passpeak)!.Bind(ViewModel.PassPeak));
    }

    #endregion
}
