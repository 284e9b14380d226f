/*
 * Lays out the case screen and ties it to CaseViewModel. OnCreateView finds and labels the views,
 * and OnViewCreated binds them and adds the handlers that OnDestroyView removes. The model's
 * ActiveTab alone decides which tab is open: the buttons only send OpenTab or CloseTab. ShowTab,
 * run by the ActiveTab binding, then shows or hides the comments popup, the media dialog, the
 * polls fragment and the panel's list to match. The Case binding fills the diagnosis, description
 * and outcomes once the case is non-null, and poll events keep the polls button current.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Adapters.Case;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Adapters.Video;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Case.Polls;
using Nornetix.UI.Droid.Helpers.ViewHelpers.BottomBar;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Controls.PassPeak;

namespace Nornetix.UI.Droid.Features.Cases
{
    /// <summary>
    /// The case screen: the state of loading the case, its code and diagnosis, the self progress,
    /// tag and Edit (the user's own case), its description rows and outcomes (OutcomesSectionAdapter,
    /// whose images open the media), and the tabs: Media (MediaCollectionDialogFragment over the
    /// case's media), Polls (CasePollFragment over the case's polls; the tab's button tells whether
    /// they are voted, PollsBottomBarButton), Evidence (the related evidence rows), Comments (the
    /// comments popup, CaseCommentsPopupFragment, which reads this screen's view model) and Videos
    /// (the linked videos). Closing a tab's panel or popup closes the tab.
    /// </summary>
    [NavigatableFragment(typeof(CaseViewModel))]
    public class CaseDetailsFragment : BaseViewModelFragment2<CaseViewModel>, INavigationItemHost, ICommentsPopupHost
    {
        /// <summary>
        /// The media dialog is shown under this tag so that ShowMedia can find an open one instead
        /// of showing a second.
        /// </summary>
        private const string MediaTag = "case_media";

        private TextView title;
        private TextView diagnosis;
        private ListView description;
        private TextView outcomesTitle;
        private ExpandableListView outcomes;
        private SelfMasteryCircleProgressIndicator selfProgress;
        private CheckBox tagged;
        private Button editButton;
        private Button mediaButton;
        private ViewGroup pollsButtonView;
        private PollsBottomBarButton pollsButton;
        private Button evidenceButton;
        private AppCompatButton commentsButton;
        private Button videosButton;
        private View tabPanel;
        private Button tabClose;
        private ListView tabList;

        /// <summary>
        /// Its Title follows the model's Title through the binding in OnViewCreated.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_case_details, container, false);
            title = view.FindViewById<TextView>(Resource.Id.title);
            diagnosis = view.FindViewById<TextView>(Resource.Id.case_diagnosis);
            description = view.FindViewById<ListView>(Resource.Id.case_description);
            outcomesTitle = view.FindViewById<TextView>(Resource.Id.case_outcomes_title);
            outcomes = view.FindViewById<ExpandableListView>(Resource.Id.case_outcomes);
            selfProgress = view.FindViewById<SelfMasteryCircleProgressIndicator>(Resource.Id.case_self_progress);
            tagged = view.FindViewById<CheckBox>(Resource.Id.case_tagged);
            editButton = view.FindViewById<Button>(Resource.Id.case_edit_button);
            mediaButton = view.FindViewById<Button>(Resource.Id.case_media_button);
            pollsButtonView = view.FindViewById<ViewGroup>(Resource.Id.case_polls_button);
            evidenceButton = view.FindViewById<Button>(Resource.Id.case_evidence_button);
            commentsButton = view.FindViewById<AppCompatButton>(Resource.Id.case_comments_button);
            videosButton = view.FindViewById<Button>(Resource.Id.case_videos_button);
            tabPanel = view.FindViewById(Resource.Id.case_tab_panel);
            tabClose = view.FindViewById<Button>(Resource.Id.case_tab_close);
            tabList = view.FindViewById<ListView>(Resource.Id.case_tab_list);

            tagged.Text = Localizer.Localize("Tag");
            editButton.Text = Localizer.Localize("Edit");
            mediaButton.Text = Localizer.Localize("Media");
            // The polls title sits inside the polls button's layout and is looked up only to be
            // labelled.
            view.FindViewById<TextView>(Resource.Id.case_polls_title).Text = Localizer.Localize("Polls");
            evidenceButton.Text = Localizer.Localize("Evidence");
            videosButton.Text = Localizer.Localize("Videos");
            // The close label comes from the Android string resources rather than from the
            // localizer.
            tabClose.Text = GetString(Resource.String.case_tab_close);
            // Wraps the polls button's group and its count text; ShowPollsStatus writes its state.
            pollsButton = new PollsBottomBarButton(pollsButtonView, view.FindViewById<TextView>(Resource.Id.case_polls_count), null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            BindTopicAndPassPeak(view);

            // The comments button takes its title, visibility and click from the model's
            // CommentsButton, and the result is applied into Subscriptions.
            commentsButton
                .CustomBehaviorFor(ViewModel.CommentsButton)
                .With<BindTitle>()
                .With<BindVisibility>()
                .With<ExecuteOnClick>()
                .Apply(Subscriptions);

            // The indicator is set to the Self type before its circle and tag state are bound.
            selfProgress.SetProgressType(ProgressType.Self);
            Bindings.Add(selfProgress.Circle.Bind(ViewModel.SelfProgress));
            Bindings.Add(selfProgress.Bind(ViewModel.IsTagged));

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
            // The title both fills the header and names the navigation item.
            Bindings.Add(this.SetBinding(() => ViewModel.Title)
                .WhenSourceChanges(() =>
                {
                    title.Text = ViewModel.Title;
                    NavigationItem.Title = ViewModel.Title;
                }));
            Bindings.Add(this.SetBinding(() => ViewModel.Case)
                .WhenSourceChanges(ShowCase));
            // Edit shows only while the case is not read-only.
            Bindings.Add(this.SetBinding(() => ViewModel.ReadOnly.Value)
                .WhenSourceChanges(() => editButton.Visibility = ViewModel.ReadOnly.Value ? ViewStates.Gone : ViewStates.Visible));
            // Compared with true, so any value but true unchecks the box.
            Bindings.Add(this.SetBinding(() => ViewModel.IsTagged.Value)
                .WhenSourceChanges(() => tagged.Checked = ViewModel.IsTagged.Value == true));
            Bindings.Add(this.SetBinding(() => ViewModel.ActiveTab.Value)
                .WhenSourceChanges(() => ShowTab(ViewModel.ActiveTab.Value)));

            // Each Changed event redraws the polls button. The direct call sets the button for the
            // current values, because no event may come.
            ViewModel.Polls.WaitingForVote.Changed += Polls_WaitingChanged;
            ViewModel.Polls.ResponsesTotal.Changed += Polls_TotalChanged;
            ShowPollsStatus();

            // Setting tagged.Checked from the binding also raises CheckedChange;
            // Tagged_CheckedChange ignores it when the value already matches.
            tagged.CheckedChange += Tagged_CheckedChange;
            editButton.Click += EditButton_Click;
            mediaButton.Click += MediaButton_Click;
            pollsButtonView.Click += PollsButton_Click;
            evidenceButton.Click += EvidenceButton_Click;
            videosButton.Click += VideosButton_Click;
            tabClose.Click += TabClose_Click;
            tabList.ItemClick += TabList_ItemClick;
        }

        public override void OnDestroyView()
        {
            ViewModel.Polls.WaitingForVote.Changed -= Polls_WaitingChanged;
            ViewModel.Polls.ResponsesTotal.Changed -= Polls_TotalChanged;
            tagged.CheckedChange -= Tagged_CheckedChange;
            editButton.Click -= EditButton_Click;
            mediaButton.Click -= MediaButton_Click;
            pollsButtonView.Click -= PollsButton_Click;
            evidenceButton.Click -= EvidenceButton_Click;
            videosButton.Click -= VideosButton_Click;
            tabClose.Click -= TabClose_Click;
            tabList.ItemClick -= TabList_ItemClick;
            base.OnDestroyView();
        }

        private void ShowCase()
        {
            // The description rows and outcomes are built from the case once it is loaded.
            if (ViewModel.Case == null)
                return;

            diagnosis.Text = ViewModel.Case.Diagnosis;
            // The description adapter is rebuilt from the whole case on every change of Case.
            description.Adapter = new DescriptionSectionAdapter(Context, ViewModel.Case);

            // Each outcome lists its sections, whose images (a tap gives the image's url) open the case's media at that item.
            var hasOutcomes = ViewModel.Case.Layout?.Outcomes?.Length > 0;
            // A null anywhere in Layout?.Outcomes?.Length makes the comparison false, so a missing
            // layout, missing outcomes and an empty array all hide the title and the list.
            outcomesTitle.Visibility = outcomes.Visibility = hasOutcomes ? ViewStates.Visible : ViewStates.Gone;
            if (hasOutcomes)
            {
                // The tapped url is matched against the media items by Url; when nothing matches,
                // a null id goes to OpenMediaById.
                var adapter = new OutcomesSectionAdapter(Context, ViewModel) { MediaItemClick = url => ViewModel.OpenMediaById(ViewModel.MediaCollection.Items.FirstOrDefault(x => x.Url == url)?.Id) };
                outcomesTitle.Text = adapter.SectionName;
                outcomes.SetAdapter(adapter);
                // Every outcome group is expanded, so all sections show without a tap.
                for (var i = 0; i < adapter.GroupCount; i++)
                    outcomes.ExpandGroup(i);
            }
        }

        private void Polls_WaitingChanged(object sender, bool e) => ShowPollsStatus();

        private void Polls_TotalChanged(object sender, int e) => ShowPollsStatus();

        /// <summary>
        /// The Polls tab's button reads VOTE until every poll is voted, then the responses.
        /// </summary>
        private void ShowPollsStatus()
        {
            // Voted is the inverse of WaitingForVote; the responses total is passed in either
            // case.
            pollsButton.SetVotedStatus(!ViewModel.Polls.WaitingForVote.Value, ViewModel.Polls.ResponsesTotal.Value);
        }

        /// <summary>
        /// A tab's button opens its tab anew, also when it is the open one.
        /// </summary>
        private void Open(CaseTab tab)
        {
            if (ViewModel.ActiveTab.Value == tab)
                ViewModel.CloseTab.Execute(null);
            ViewModel.OpenTab.Execute(tab);
        }

        private void ShowTab(CaseTab tab)
        {
            // All three overlays are told to show or hide on every tab change, so opening one tab
            // removes the one that was open before.
            ShowComments(tab == CaseTab.Comments);
            ShowMedia(tab == CaseTab.Media);
            ShowPolls(tab == CaseTab.Polls);

            // The panel serves Polls, Evidence and Videos, but the list inside it serves only
            // Evidence and Videos, so Polls shows the panel without the list.
            tabPanel.Visibility = tab is CaseTab.Polls or CaseTab.Evidence or CaseTab.Videos ? ViewStates.Visible : ViewStates.Gone;
            tabList.Visibility = tab is CaseTab.Evidence or CaseTab.Videos ? ViewStates.Visible : ViewStates.Gone;
            // Evidence gets an adapter only when its collection exists; otherwise the list keeps
            // its previous adapter.
            if (tab == CaseTab.Evidence && ViewModel.EvidencesCollection != null)
            {
                tabList.Adapter = new AnswerEvidenceListAdapter(ViewModel.EvidencesCollection.Collection);
            }
            else if (tab == CaseTab.Videos)
            {
                // The video cards open their video themselves.
                tabList.Adapter = new InfiniteCollectionExAdapter<VideoBrief, InfiniteCollectionEx<VideoBrief>, VideoViewHolder>(
                    ViewModel.LinkedVideos, Resource.Layout.VideoItems_Layout);
                // Each opening of Videos makes a new adapter and asks for a page unless a load is
                // already running; errors from that load are not forwarded.
                ViewModel.LinkedVideos.LoadMore.ExecuteIfNotRunning(forwardErrors: false);
            }
        }

        /// <summary>
        /// Opens the comments popup in its container over the screen, or removes it.
        /// </summary>
        private void ShowComments(bool show) => ChildFragmentManager.ShowFragment<CaseCommentsPopupFragment>(Resource.Id.case_comments_popup, show);

        /// <summary>
        /// Shows the case's media full screen at its current item (an outcome image tapped), or dismisses it.
        /// Closing the dialog closes the Media tab (still open), so an outcome image opens it again.
        /// </summary>
        private void ShowMedia(bool show)
        {
            // Looked up by tag, so repeated ShowTab calls neither stack a second dialog nor
            // dismiss one that is not there.
            var dialog = ChildFragmentManager.FindFragmentByTag(MediaTag) as AndroidX.Fragment.App.DialogFragment;
            if (show && dialog == null)
            {
                // The dialog gets the items as a new list and opens at the collection's current
                // item.
                var media = MediaCollectionDialogFragment.Create(ViewModel.MediaCollection.Items.ToList(), ViewModel.MediaCollection.Current.Value);
                // Dismissal closes the tab only while Media is still active. When another tab
                // caused the dismissal, ActiveTab has already moved and nothing is closed.
                media.Dismissed = () => { if (ViewModel.ActiveTab.Value == CaseTab.Media) ViewModel.CloseTab.Execute(null); };
                media.Show(ChildFragmentManager, MediaTag);
            }
            else if (!show && dialog != null)
                dialog.Dismiss();
        }

        /// <summary>
        /// The case's polls, one page each, in the tab's panel.
        /// </summary>
        private void ShowPolls(bool show)
        {
            // The container's fragment is checked by type, so a polls fragment already there is
            // kept rather than replaced.
            var polls = ChildFragmentManager.FindFragmentById(Resource.Id.case_polls_container);
            if (show && polls is not CasePollFragment)
                ChildFragmentManager.BeginTransaction().Replace(Resource.Id.case_polls_container, new CasePollFragment(ViewModel.Polls)).Commit();
            else if (!show && polls != null)
                ChildFragmentManager.BeginTransaction().Remove(polls).Commit();
        }

        private void Tagged_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Writes only a real change, so the binding's own update of Checked is not written
            // back.
            if (ViewModel.IsTagged.Value != e.IsChecked)
                ViewModel.IsTagged.Value = e.IsChecked;
        }

        private void EditButton_Click(object sender, System.EventArgs e) => ViewModel.Edit.Execute(null);

        private void MediaButton_Click(object sender, System.EventArgs e) => Open(CaseTab.Media);

        private void PollsButton_Click(object sender, System.EventArgs e) => Open(CaseTab.Polls);

        private void EvidenceButton_Click(object sender, System.EventArgs e) => Open(CaseTab.Evidence);

        private void VideosButton_Click(object sender, System.EventArgs e) => Open(CaseTab.Videos);

        private void TabClose_Click(object sender, System.EventArgs e) => ViewModel.CloseTab.Execute(null);

        private void TabList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Only Evidence rows navigate; e.Position indexes the evidence collection's Items,
            // which the list's adapter shows in the same order.
            if (ViewModel.ActiveTab.Value == CaseTab.Evidence)
                ObjectFactory.Instance.Get<INavigationService>().ShowArticle(ViewModel.EvidencesCollection.Collection.Items[e.Position]);
        }

        /// <summary>
        /// The comments popup asks its host for a model, and this screen hands it the case's
        /// CommentsPopup.
        /// </summary>
        public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;
        #region Topic link and PassPeak

        /// <summary>
        /// The topic the case belongs to (a tap opens it) and its PassPeak panel.
        /// </summary>
        private void BindTopicAndPassPeak(View view)
        {
            // The topic link follows TopicLink through a binding, and the PassPeak panel's binding
            // joins the fragment's Bindings with the rest.
            var topicLink = view.FindViewById<TopicLinkView>(Resource.Id.case_topic_link);
            Bindings.Add(this.SetBinding(() => ViewModel.TopicLink).WhenSourceChanges(() => topicLink.Show(ViewModel.TopicLink)));
            Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.case_passpeak).Bind(ViewModel.PassPeak));
        }

        #endregion

    }
}
