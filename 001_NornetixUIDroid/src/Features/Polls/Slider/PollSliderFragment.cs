using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Features.Comments;

namespace Nornetix.UI.Droid.Features.Polls.Slider;

/// <summary>
/// The slides of polls, one page each, swiping round; the page shown starts at the slides' current
/// poll and sets it on each swipe. A comments popup opened inside takes the current poll's.
/// </summary>
public class PollSliderFragment : AndroidX.Fragment.App.Fragment, ICommentsPopupHost
{
    private LoopViewPager pager;
    private TextView status;

    public PollCollectionViewModel Slides { get; private set; }

    /// <summary>
    /// Set before the view is created.
    /// </summary>
    public PollSliderFragment SetSlides(PollCollectionViewModel slides)
    {
        Slides = slides;
        return this;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

        pager = new LoopViewPager(Context) { Id = View.GenerateViewId(), ActiveItem = Slides.Current.Value };
        pager.Adapter = new CasePollAdapter(ChildFragmentManager, Slides);
        root.AddView(pager, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

        // Whether a poll still waits for the user's vote, else the votes the slides have taken.
        status = new TextView(Context) { Gravity = GravityFlags.Center };
        root.AddView(status, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        Slides.WaitingForVote.Changed += Polls_WaitingChanged;
        Slides.ResponsesTotal.Changed += Polls_TotalChanged;
        ShowStatus();

        var indicators = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
        indicators.SetGravity(GravityFlags.Center);
        root.AddView(indicators, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        pager.InitLoopIndicators(indicators);

        // Looped positions map onto the real poll by modulo, as the adapter does.
        pager.PageSelected += (sender, args) => Slides.Current.Value = args.Position % Slides.Count;

        // A voted poll opens its answer's evidence in this container, over the slides.
        var frame = new FrameLayout(Context);
        frame.AddView(root, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        frame.AddView(new FrameLayout(Context) { Id = Resource.Id.poll_vote_popup }, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

        return frame;
    }

    public override void OnDestroyView()
    {
        Slides.WaitingForVote.Changed -= Polls_WaitingChanged;
        Slides.ResponsesTotal.Changed -= Polls_TotalChanged;
        base.OnDestroyView();
    }

    private void Polls_WaitingChanged(object sender, bool e) => ShowStatus();

    private void Polls_TotalChanged(object sender, int e) => ShowStatus();

    private void ShowStatus()
    {
        status.Text = Slides.WaitingForVote.Value ? Localizer.Localize("VotePending") : $"{Slides.ResponsesTotal.Value} {Localizer.Localize("Votes")}";
    }

    public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => Slides.GetCurrent()?.CommentsPopup;
}
