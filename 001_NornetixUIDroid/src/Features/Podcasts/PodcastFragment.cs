/*
 * Shows one podcast episode and lets the user play it, open its comments, tag it and rate it.
 * Widgets are found and click handlers attached in OnCreateView. OnViewCreated then binds them to
 * the view model, whose Playback supplies the play label and the played and total time. The tag
 * checkbox and the rating bar are both written by bindings and read by handlers, and each handler
 * compares with the view model's value so that a binding's own write is not sent back. The
 * fragment also hosts the comments popup: it hands the popup the view model's CommentsPopup and
 * removes it when it closes.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Controls;

namespace Nornetix.UI.Droid.Features.Podcasts;

/// <summary>
/// An episode's screen: the state of loading it, its title and description, the play button
/// (playing or pausing it through the app's media player) with the time played of its length, and
/// the comments button, which opens the comments popup over the screen until it is closed. Its self
/// progress and tag, and its rating: the stars (the average, then the user's vote, which a touch on
/// them sends) and the average of the ratings.
/// </summary>
[NavigatableFragment(typeof(PodcastViewModel))]
public class PodcastFragment : BaseViewModelFragment2<PodcastViewModel>, INavigationItemHost, ICommentsPopupHost
{
    private TextView title = null!;
    private TextView description = null!;
    private TextView time = null!;
    private Button playButton = null!;
    private Button commentsButton = null!;
    private SelfMasteryCircleProgressIndicator selfProgress = null!;
    private CheckBox tagged = null!;
    private RatingBar ratingBar = null!;
    private TextView ratingScore = null!;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_podcast, container, false)!;
        title = view.FindViewById<TextView>(Resource.Id.podcast_title)!;
        description = view.FindViewById<TextView>(Resource.Id.podcast_description)!;
        time = view.FindViewById<TextView>(Resource.Id.podcast_time)!;
        playButton = view.FindViewById<Button>(Resource.Id.podcast_play_button)!;
        commentsButton = view.FindViewById<Button>(Resource.Id.podcast_comments_button)!;
        commentsButton.Text = Localizer.Localize("Comments");
        playButton.Click += PlayButton_Click;
        commentsButton.Click += CommentsButton_Click;

        selfProgress = view.FindViewById<SelfMasteryCircleProgressIndicator>(Resource.Id.podcast_self_progress)!;
        tagged = view.FindViewById<CheckBox>(Resource.Id.podcast_tagged)!;
        tagged.Text = Localizer.Localize("Tag");
        ratingBar = view.FindViewById<RatingBar>(Resource.Id.podcast_rating_bar)!;
        ratingScore = view.FindViewById<TextView>(Resource.Id.podcast_rating_score)!;
        return view;
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        BindTopicLink(view);

        Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
            .WhenSourceChanges(() => View!.ShowStateOf(ViewModel.Load)));
        Bindings.Add(this.SetBinding(() => ViewModel.Title)
            .WhenSourceChanges(() =>
            {
                title.Text = ViewModel.Title;
                // The same title also names the screen in navigation.
                NavigationItem.Title = ViewModel.Title;
            }));
        Bindings.Add(this.SetBinding(() => ViewModel.Podcast)
            .WhenSourceChanges(() => description.Text = ViewModel.Podcast?.Description));
        Bindings.Add(this.SetBinding(() => ViewModel.Playback.Playing)
            .WhenSourceChanges(() => playButton.SetText(ViewModel.Playback.Playing ? Resource.String.podcast_pause : Resource.String.podcast_listen)));
        // Shows the current and the total time as two formatted durations joined by a slash,
        // refreshed on every change of Time.
        Bindings.Add(this.SetBinding(() => ViewModel.Playback.Time)
            .WhenSourceChanges(() => time.Text = $"{MediaDuration.Format(ViewModel.Playback.Time.Current)} / {MediaDuration.Format(ViewModel.Playback.Time.Duration)}"));

        // Besides binding, this attaches the tag and rating handlers, which OnDestroyView
        // detaches.
        BindProgressTagAndRating();
    }

    public override void OnDestroyView()
    {
        playButton.Click -= PlayButton_Click;
        commentsButton.Click -= CommentsButton_Click;
        // These two handlers were attached in BindProgressTagAndRating rather than in
        // OnCreateView, but they are detached here with the rest.
        tagged.CheckedChange -= Tagged_CheckedChange;
        ratingBar.RatingBarChange -= RatingBar_RatingBarChange;
        base.OnDestroyView();
    }

    private void PlayButton_Click(object? sender, System.EventArgs e)
    {
        ViewModel.Playback.Toggle();
    }

    private void CommentsButton_Click(object? sender, System.EventArgs e)
    {
        // Only one popup is shown at a time: a repeated tap while it is open adds nothing.
        if (ChildFragmentManager.FindFragmentById(Resource.Id.podcast_comments_popup) is not CommentsPopupFragment)
            ChildFragmentManager.SetFragment<CommentsPopupFragment>(Resource.Id.podcast_comments_popup);
    }

    /// <summary>
    /// The popup fragment calls this to obtain its model, so every popup opened from this screen
    /// reads the view model's CommentsPopup property.
    /// </summary>
    public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

    public void OnClose(CommentsPopupFragment fragment)
    {
        // Removing the popup frees its container, so the next tap on Comments adds a new popup.
        ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();
    }

    #region Self progress, tag and rating

    private void BindProgressTagAndRating()
    {
        // The indicator is set to the self kind before its bindings are attached.
        selfProgress.SetProgressType(ProgressType.Self);
        Bindings.Add(selfProgress.Circle.Bind(ViewModel.SelfProgress));
        Bindings.Add(selfProgress.Bind(ViewModel.IsTagged));
        Bindings.Add(this.SetBinding(() => ViewModel.IsTagged.Value)
            .WhenSourceChanges(() => tagged.Checked = ViewModel.IsTagged.Value == true));
        Bindings.Add(this.SetBinding(() => ViewModel.Rating.Value)
            .WhenSourceChanges(() => ratingBar.Rating = ViewModel.Rating.Value));
        Bindings.Add(this.SetBinding(() => ViewModel.Rating.ScoreFormatted)
            .WhenSourceChanges(() => ratingScore.Text = ViewModel.Rating.ScoreFormatted));

        tagged.CheckedChange += Tagged_CheckedChange;
        ratingBar.RatingBarChange += RatingBar_RatingBarChange;
    }

    private void Tagged_CheckedChange(object? sender, CompoundButton.CheckedChangeEventArgs e)
    {
        // When the binding sets Checked from the view model, the values already match and nothing
        // is written back, so only a user's change reaches IsTagged. A null value differs from
        // both true and false, so the first tap always sets it.
        if (ViewModel.IsTagged.Value != e.IsChecked)
            ViewModel.IsTagged.Value = e.IsChecked;
    }

    /// <summary>
    /// Stars set apart from the shown value (a touch) are the user's vote.
    /// </summary>
    private void RatingBar_RatingBarChange(object? sender, RatingBar.RatingBarChangeEventArgs e)
    {
        // When the binding writes Rating.Value into the bar, this event fires with an equal value,
        // which is dropped. A touch giving 3.5 while the shown value is 4 sends a vote of 3,
        // because the cast truncates.
        if (e.Rating != ViewModel.Rating.Value)
            ViewModel.Rating.Vote((int)e.Rating);
    }

    #endregion

    #region Topic link

    /// <summary>
    /// The topic the episode belongs to; a tap opens it.
    /// </summary>
    private void BindTopicLink(View view)
    {
        var topicLink = view.FindViewById<TopicLinkView>(Resource.Id.podcast_topic_link)!;
        // The link view is refreshed whenever the view model's TopicLink changes.
        Bindings.Add(this.SetBinding(() => ViewModel.TopicLink).WhenSourceChanges(() => topicLink.Show(ViewModel.TopicLink)));
    }

    #endregion
}
