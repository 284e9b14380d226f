using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Controls;

namespace Nornetix.UI.Droid.Features.Podcasts;

/// <summary>
/// An episode's screen: the state of loading it, its title and description, the play button
/// (playing or pausing it through the app's media player) with the time played of its length, and
/// the comments button, which opens the comments popup over the screen until it is closed.
/// </summary>
[NavigatableFragment(typeof(PodcastViewModel))]
public class PodcastFragment : BaseViewModelFragment2<PodcastViewModel>, INavigationItemHost, ICommentsPopupHost
{
    private TextView title = null!;
    private TextView description = null!;
    private TextView time = null!;
    private Button playButton = null!;
    private Button commentsButton = null!;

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
                NavigationItem.Title = ViewModel.Title;
            }));
        Bindings.Add(this.SetBinding(() => ViewModel.Podcast)
            .WhenSourceChanges(() => description.Text = ViewModel.Podcast?.Description));
        Bindings.Add(this.SetBinding(() => ViewModel.Playback.Playing)
            .WhenSourceChanges(() => playButton.SetText(ViewModel.Playback.Playing ? Resource.String.podcast_pause : Resource.String.podcast_listen)));
        Bindings.Add(this.SetBinding(() => ViewModel.Playback.Time)
            .WhenSourceChanges(() => time.Text = $"{MediaDuration.Format(ViewModel.Playback.Time.Current)} / {MediaDuration.Format(ViewModel.Playback.Time.Duration)}"));
    }

    public override void OnDestroyView()
    {
        playButton.Click -= PlayButton_Click;
        commentsButton.Click -= CommentsButton_Click;
        base.OnDestroyView();
    }

    private void PlayButton_Click(object? sender, System.EventArgs e)
    {
        ViewModel.Playback.Toggle();
    }

    private void CommentsButton_Click(object? sender, System.EventArgs e)
    {
        if (ChildFragmentManager.FindFragmentById(Resource.Id.podcast_comments_popup) is not CommentsPopupFragment)
            ChildFragmentManager.SetFragment<CommentsPopupFragment>(Resource.Id.podcast_comments_popup);
    }

    public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

    public void OnClose(CommentsPopupFragment fragment)
    {
        ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();
    }
    #region Topic link

    /// <summary>
    /// The topic the episode belongs to; a tap opens it.
    /// </summary>
    private void BindTopicLink(View view)
    {
        var topicLink = view.FindViewById<TopicLinkView>(Resource.Id.podcast_topic_link)!;
        Bindings.Add(this.SetBinding(() => ViewModel.TopicLink).WhenSourceChanges(() => topicLink.Show(ViewModel.TopicLink)));
    }

    #endregion

}
