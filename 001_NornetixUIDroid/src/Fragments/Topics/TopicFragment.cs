/*
 * Drives the screen of one topic from its view model. The view is inflated and its parts are
 * looked up once; OnViewCreated then adds bindings, event handlers and the content page's script
 * bridge, and starts the topic load. When the load ends, the title shows; with a topic, its
 * questions load and ShowTopic fills the content page, images, tab counts, filter table and flash
 * cards. Tab buttons reach the model's OpenTab through Open. The ActiveTab binding calls ShowTab,
 * which chooses between the comments popup, the image pager and the list panel with its adapter.
 * OnDestroyView takes off the named handlers and callbacks so the model no longer calls into the
 * dead view.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using GalaSoft.MvvmLight.Helpers;
using Newtonsoft.Json;
using Nornetix.Core.BusinessLogic.Topics.Models;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Localization;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.Core.Presentation.Topics;
using Nornetix.Core.Presentation.Topics.Html;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Adapters.Topics;
using Nornetix.UI.Droid.Controls.PassPeak;
using Nornetix.UI.Droid.Adapters.Video;
using Nornetix.UI.Droid.Controls.Notes;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Interfaces;
using Nornetix.UI.Droid.Framework.Widget;
using Nornetix.UI.Droid.Helpers.ViewHelpers.BottomBar.Topic;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// One topic of a bundle: its title, the load state of LoadTopic, its self progress and tag, the
    /// podcast and notes buttons (the notes as NotesPanel's NoteView cards, where a tapped note shows its
    /// files and images, and a note is added), its primary images
    /// (TopicImageRecyclerAdapter; a tap opens them full screen through IModalImagePagerHost), the
    /// content filter (the bullets filter in BreakdownFilterDialogFragment, the content table's
    /// sections, Apply and Revert), its content page (with TopicContentScript for the page's links,
    /// flash cards and embedded images), its linked questions, one page each (their filter where
    /// they have a breakdown), and the tabs: linked cases, videos and technique guides, the topic's
    /// flash cards, and the comments popup. A tab's panel opens with TopicBottomBarExpandAnimation;
    /// closing it or the popup closes the tab.
    /// </summary>
    [NavigatableFragment(typeof(TopicViewModel))]
    public class TopicFragment : BaseViewModelFragment2<TopicViewModel>, INavigationItemHost, ICommentsPopupHost,
        IModalImagePagerHost, BreakdownFilterDialogFragment.IFilterHost
    {
        /// <summary>
        /// The tag the full-screen image dialog is shown under. ShowImagePagerModal shows the
        /// dialog only while nothing holds this tag, and ShowTab finds it by this tag to dismiss
        /// it.
        /// </summary>
        private const string ImagesTag = "topic_images";

        private TextView title;
        private ViewPager2 questions;
        private QuestionPagerAdapter adapter;
        private SelfMasteryCircleProgressIndicator selfProgress;
        private CheckBox tagged;
        private Button podcastButton;
        private Button notesButton;
        private View notesPanel;
        private View noteInput;
        private NotesPanel notes;
        private RecyclerView primaryImages;
        private Button contentFilterButton;
        private Button questionsFilterButton;
        private CheckBox showCards;
        private View filterPanel;
        private LinearLayout contentTable;
        private Button filterApply;
        private Button filterRevert;
        private WebView content;
        private Button casesButton;
        private Button videosButton;
        private Button techniquesButton;
        private Button cardsButton;
        private Button commentsButton;
        private View tabPanel;
        private Button tabClose;
        private ListView tabList;
        /// <summary>
        /// The breakdown filter the dialog edits, read back through IFilterHost.Filter. It is set
        /// just before the dialog shows, so the content's bullets filter and the questions' filter
        /// share one dialog class.
        /// </summary>
        private BreakdownFilter shownFilter;
        /// <summary>
        /// The topic filter whose sections are built into contentTable and whose Changed event is
        /// subscribed. ShowFilter rebuilds only when the model's filter differs from this one.
        /// OnDestroyView unsubscribes and clears it, so a new view builds its table again.
        /// </summary>
        private TopicFilterModel tableFilter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        /// <summary>
        /// Sets the parameters on a new instance, as the fragment's constructor takes none.
        /// </summary>
        public static TopicFragment New(TopicViewModel.Params parameters)
        {
            var fragment = new TopicFragment();
            fragment.SetParameters(parameters);
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is inflated with attachToRoot false, since the fragment framework adds the
            // returned view to the container itself.
            var view = inflater.Inflate(Resource.Layout.fragment_topic, container, false);
            title = view.FindViewById<TextView>(Resource.Id.title);
            questions = view.FindViewById<ViewPager2>(Resource.Id.questions);
            selfProgress = view.FindViewById<SelfMasteryCircleProgressIndicator>(Resource.Id.topic_self_progress);
            tagged = view.FindViewById<CheckBox>(Resource.Id.topic_tagged);
            podcastButton = view.FindViewById<Button>(Resource.Id.topic_podcast_button);
            notesButton = view.FindViewById<Button>(Resource.Id.topic_notes_button);
            notesPanel = view.FindViewById(Resource.Id.topic_notes_panel);
            noteInput = view.FindViewById(Resource.Id.topic_note_input);
            primaryImages = view.FindViewById<RecyclerView>(Resource.Id.topic_primary_images);
            // The primary images scroll sideways in a single row.
            primaryImages.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            contentFilterButton = view.FindViewById<Button>(Resource.Id.topic_content_filter_button);
            questionsFilterButton = view.FindViewById<Button>(Resource.Id.topic_questions_filter_button);
            showCards = view.FindViewById<CheckBox>(Resource.Id.topic_show_cards);
            filterPanel = view.FindViewById(Resource.Id.topic_filter_panel);
            contentTable = view.FindViewById<LinearLayout>(Resource.Id.topic_content_table);
            filterApply = view.FindViewById<Button>(Resource.Id.topic_filter_apply);
            filterRevert = view.FindViewById<Button>(Resource.Id.topic_filter_revert);
            content = view.FindViewById<WebView>(Resource.Id.topic_content);
            casesButton = view.FindViewById<Button>(Resource.Id.topic_cases_button);
            videosButton = view.FindViewById<Button>(Resource.Id.topic_videos_button);
            techniquesButton = view.FindViewById<Button>(Resource.Id.topic_techniques_button);
            cardsButton = view.FindViewById<Button>(Resource.Id.topic_cards_button);
            commentsButton = view.FindViewById<Button>(Resource.Id.topic_comments_button);
            tabPanel = view.FindViewById(Resource.Id.topic_tab_panel);
            tabClose = view.FindViewById<Button>(Resource.Id.topic_tab_close);
            tabList = view.FindViewById<ListView>(Resource.Id.topic_tab_list);

            // Some labels are localized by key and others read from string resources. ShowTopic
            // later rewrites the tab labels with their counts.
            tagged.Text = Localizer.Localize("Tag");
            podcastButton.Text = GetString(Resource.String.topic_podcast);
            contentFilterButton.Text = GetString(Resource.String.topic_content_filter);
            questionsFilterButton.Text = GetString(Resource.String.topic_questions_filter);
            showCards.Text = GetString(Resource.String.topic_show_cards);
            filterApply.Text = GetString(Resource.String.topic_filter_apply);
            filterRevert.Text = GetString(Resource.String.topic_filter_revert);
            casesButton.Text = Localizer.Localize("Cases");
            videosButton.Text = Localizer.Localize("Videos");
            techniquesButton.Text = GetString(Resource.String.topic_techniques);
            tabClose.Text = GetString(Resource.String.case_tab_close);
            // The filters show once the topic and its questions say they have them.
            contentFilterButton.Visibility = questionsFilterButton.Visibility = ViewStates.Gone;
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The adapter reads its pages from the questions model and is refreshed on that
            // model's Loaded and Updated events.
            adapter = new QuestionPagerAdapter(this, ViewModel.Questions);
            questions.Adapter = adapter;
            // The pager follows the questions model's index and tells it the page the user swipes to.
            questions.RegisterOnPageChangeCallback(new OnPageChangeCallback
            {
                PageSelected = position => ViewModel.Questions.Index = position
            });

            // Both events refresh the pages and the questions filter button, and both are removed
            // again in OnDestroyView.
            ViewModel.Questions.Loaded += OnQuestionsChanged;
            ViewModel.Questions.Updated += OnQuestionsChanged;

            selfProgress.SetProgressType(ProgressType.Self);
            Bindings.Add(selfProgress.Circle.Bind(ViewModel.SelfProgress));
            Bindings.Add(selfProgress.Bind(ViewModel.IsTagged));
            // Checked follows the tag, and a null tag reads as unchecked. Tagged_CheckedChange
            // writes back only a differing value, so a state set from the model is not sent back.
            Bindings.Add(this.SetBinding(() => ViewModel.IsTagged.Value)
                .WhenSourceChanges(() => tagged.Checked = ViewModel.IsTagged.Value == true));

            // The view's load state follows LoadTopic's state.
            Bindings.Add(this.SetBinding(() => ViewModel.LoadTopic.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.LoadTopic)));
            // The load sets Topic, which tells of no change: the title, content, images, filter
            // and flash cards show, and the topic's questions load, once the load has ended.
            Bindings.Add(this.SetBinding(() => ViewModel.LoadTopic.State)
                .WhenSourceChanges(() =>
                {
                    // The title is null-safe: while no topic is loaded, the title and navigation
                    // title are cleared.
                    title.Text = ViewModel.Topic?.Title;
                    NavigationItem.Title = ViewModel.Topic?.Title;
                    if (ViewModel.Topic != null)
                    {
                        // A repeated state change does not start a second questions load while one
                        // is running.
                        ViewModel.Questions.Load.ExecuteIfNotRunning();
                        ShowTopic();
                    }
                }));
            Bindings.Add(this.SetBinding(() => ViewModel.Questions.Index)
                .WhenSourceChanges(() =>
                {
                    // An index below 0 means no page. The pager moves without animation and only
                    // when it sits elsewhere. For example, a swipe to page 2 sets Index to 2, this
                    // binding fires, CurrentItem is already 2, and nothing moves.
                    if (ViewModel.Questions.Index >= 0 && questions.CurrentItem != ViewModel.Questions.Index)
                        questions.SetCurrentItem(ViewModel.Questions.Index, false);
                }));
            Bindings.Add(this.SetBinding(() => ViewModel.ActiveTab)
                .WhenSourceChanges(() => ShowTab(ViewModel.ActiveTab)));
            // ShowCards sets the switch from the model; the switch's handler writes its state
            // back.
            Bindings.Add(this.SetBinding(() => ViewModel.ShowCards)
                .WhenSourceChanges(ShowCards));
            Bindings.Add(this.SetBinding(() => ViewModel.PodcastButton.Visible)
                .WhenSourceChanges(() => podcastButton.Visibility = ViewModel.PodcastButton.Visible ? ViewStates.Visible : ViewStates.Gone));
            Bindings.Add(this.SetBinding(() => ViewModel.PodcastButton.Loading)
                .WhenSourceChanges(() => podcastButton.Enabled = !ViewModel.PodcastButton.Loading));
            // The notes count fills the label's format, and a missing title reads as 0.
            Bindings.Add(this.SetBinding(() => ViewModel.NotesButton.Title)
                .WhenSourceChanges(() => notesButton.Text = GetString(Resource.String.topic_notes, ViewModel.NotesButton.Title ?? "0")));
            // The notes button shows only when notes are enabled and the button is visible.
            // ShowTopic applies the same rule once the topic loads.
            Bindings.Add(this.SetBinding(() => ViewModel.NotesButton.Visible)
                .WhenSourceChanges(() => notesButton.Visibility = ViewModel.NotesEnabled && ViewModel.NotesButton.Visible ? ViewStates.Visible : ViewStates.Gone));

            // The comments count shows at once and again on every change.
            ViewModel.CommentsTotal.CountChanged += CommentsTotal_CountChanged;
            ShowCommentsTotal();
            // The panel takes its list, files, images, text box and add button from this view.
            // NewNote turns typed text into a note. The panel is disposed in OnDestroyView.
            notes = new NotesPanel(ViewModel.NoteSet, view.FindViewById<LinearLayout>(Resource.Id.topic_notes_list),
                view.FindViewById<ListView>(Resource.Id.topic_note_files), view.FindViewById<RecyclerView>(Resource.Id.topic_note_images),
                view.FindViewById<EditText>(Resource.Id.topic_note_text), view.FindViewById<Button>(Resource.Id.topic_add_note), NewNote);
            // A card saved from the topic's content joins its flash cards, a deleted one leaves them.
            ViewModel.AfterTopicCardSaved = _ => LoadCards();
            ViewModel.AfterTopicCardDelete = _ => LoadCards();

            // The content page's links, flash cards and images reach the model through its script.
            content.Settings.JavaScriptEnabled = true;
            // The page's JavaScript reaches this object under TopicContentScript.Name.
            content.AddJavascriptInterface(new TopicContentScript(ViewModel), TopicContentScript.Name);

            tagged.CheckedChange += Tagged_CheckedChange;
            showCards.CheckedChange += ShowCards_CheckedChange;
            podcastButton.Click += PodcastButton_Click;
            notesButton.Click += NotesButton_Click;
            contentFilterButton.Click += ContentFilterButton_Click;
            questionsFilterButton.Click += QuestionsFilterButton_Click;
            filterApply.Click += FilterApply_Click;
            filterRevert.Click += FilterRevert_Click;
            casesButton.Click += CasesButton_Click;
            videosButton.Click += VideosButton_Click;
            techniquesButton.Click += TechniquesButton_Click;
            cardsButton.Click += CardsButton_Click;
            commentsButton.Click += CommentsButton_Click;
            tabClose.Click += TabClose_Click;
            tabList.ItemClick += TabList_ItemClick;

            BindPassPeak(view);

            // The topic loads once its page shows.
            ViewModel.LoadTopic.ExecuteIfNotRunning();
        }

        #region PassPeak

        /// <summary>
        /// The topic's PassPeak panel (its content's mastery), as its model shows it.
        /// </summary>
        private void BindPassPeak(View view) =>
            Bindings.Add(view.FindViewById<PassPeakPanel>(Resource.Id.topic_passpeak).Bind(ViewModel.PassPeak));

        #endregion

        public override void OnDestroyView()
        {
            // The model's events and card callbacks are taken off first, so the model no longer
            // calls into views that are going away.
            ViewModel.Questions.Loaded -= OnQuestionsChanged;
            ViewModel.Questions.Updated -= OnQuestionsChanged;
            ViewModel.CommentsTotal.CountChanged -= CommentsTotal_CountChanged;
            notes.Dispose();
            ViewModel.AfterTopicCardSaved = null;
            ViewModel.AfterTopicCardDelete = null;
            // Clearing tableFilter makes ShowFilter build the table again on the next view, which
            // holds a new, empty contentTable.
            if (tableFilter != null)
                tableFilter.Changed -= Filter_Changed;
            tableFilter = null;
            tagged.CheckedChange -= Tagged_CheckedChange;
            showCards.CheckedChange -= ShowCards_CheckedChange;
            podcastButton.Click -= PodcastButton_Click;
            notesButton.Click -= NotesButton_Click;
            contentFilterButton.Click -= ContentFilterButton_Click;
            questionsFilterButton.Click -= QuestionsFilterButton_Click;
            filterApply.Click -= FilterApply_Click;
            filterRevert.Click -= FilterRevert_Click;
            casesButton.Click -= CasesButton_Click;
            videosButton.Click -= VideosButton_Click;
            techniquesButton.Click -= TechniquesButton_Click;
            cardsButton.Click -= CardsButton_Click;
            commentsButton.Click -= CommentsButton_Click;
            tabClose.Click -= TabClose_Click;
            tabList.ItemClick -= TabList_ItemClick;
            // The base class is told last, after every handler here is off.
            base.OnDestroyView();
        }

        private void OnQuestionsChanged(object sender, System.EventArgs e)
        {
            // The pager rereads the question count. The filter button shows only when the
            // questions have a breakdown as well as a filter to edit.
            adapter.NotifyDataSetChanged();
            questionsFilterButton.Visibility = ViewModel.Questions.HasBreakdown && ViewModel.Questions.Filter != null ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The loaded topic: its content page, primary images, the counts on the tabs, the filter
        /// and its flash cards.
        /// </summary>
        private void ShowTopic()
        {
            var topic = ViewModel.Topic;
            // The page reloads only on a new URL, so another load end for the same topic keeps the
            // page and any filter applied to it. An empty URL leaves the page as it is.
            if (!string.IsNullOrEmpty(topic.ContentUrl) && content.Url != topic.ContentUrl)
                content.LoadUrl(topic.ContentUrl);

            // A new adapter is built on each call from the image URLs in order, and a tap passes
            // back the tapped image's index.
            var images = new TopicImageRecyclerAdapter(ViewModel.PrimaryImages.Items.Select(x => x.Url).ToList())
            {
                TopicMediaItemClick = index =>
                {
                    // The images open anew, also when their tab is the open one (closed on their own).
                    if (ViewModel.ActiveTab == TopicTab.PrimaryImages)
                        ViewModel.OpenTab(TopicTab.None);
                    // The index picks the image that the full-screen pager opens at.
                    ViewModel.ShowPrimaryImageAt(index);
                },
            };
            primaryImages.SetAdapter(images);
            // With no images, the strip takes no space.
            primaryImages.Visibility = images.ItemCount > 0 ? ViewStates.Visible : ViewStates.Gone;

            // Each tab label carries its count, so 4 linked cases read "Cases (4)" in the
            // localized word. A tab with a count of 0 is hidden.
            casesButton.Text = $"{Localizer.Localize("Cases")} ({topic.CasesCount})";
            videosButton.Text = $"{Localizer.Localize("Videos")} ({topic.VideosCount})";
            techniquesButton.Text = $"{GetString(Resource.String.topic_techniques)} ({topic.TechniquesCount})";
            casesButton.Visibility = topic.CasesCount > 0 ? ViewStates.Visible : ViewStates.Gone;
            videosButton.Visibility = topic.VideosCount > 0 ? ViewStates.Visible : ViewStates.Gone;
            techniquesButton.Visibility = topic.TechniquesCount > 0 ? ViewStates.Visible : ViewStates.Gone;
            notesButton.Visibility = ViewModel.NotesEnabled && ViewModel.NotesButton.Visible ? ViewStates.Visible : ViewStates.Gone;
            // The note input shows whenever notes are enabled, even while the notes button is
            // hidden.
            noteInput.Visibility = ViewModel.NotesEnabled ? ViewStates.Visible : ViewStates.Gone;

            // The filter comes before the cards, and both run on every load end that has a topic.
            ShowFilter();
            ShowCards();
        }

        /// <summary>
        /// The content filter shows once the topic has one: its bullets filter's button and the
        /// content table, a row per section.
        /// </summary>
        private void ShowFilter()
        {
            var filter = ViewModel.Filter;
            // With no filter, both the button and the table panel are hidden.
            contentFilterButton.Visibility = filter != null ? ViewStates.Visible : ViewStates.Gone;
            if (filter == null)
            {
                filterPanel.Visibility = ViewStates.Gone;
                return;
            }

            filterPanel.Visibility = ViewStates.Visible;
            // For a table already built for this filter, only the panel is shown again. Repeated
            // load ends therefore add no second set of rows or handlers.
            if (filter == tableFilter)
                return;

            // Apply is enabled while edits are pending.
            tableFilter = filter;
            // Changed is subscribed once per filter, and OnDestroyView removes it through
            // tableFilter.
            filter.Changed += Filter_Changed;
            filterApply.Enabled = filter.ApplyFilter.CanExecute(null);
            filter.ApplyFilter.CanExecuteChanged += (_, _) => filterApply.Enabled = filter.ApplyFilter.CanExecute(null);
            // Rows built for an earlier filter are removed first.
            contentTable.RemoveAllViews();
            foreach (var section in filter.ContentTable.Sections)
            {
                var row = new TextView(Context);
                // Missing numbers take defaults in the row format: a section with none reads 0
                // items, 0h and 0m. The row is rewritten whenever the section reports a change.
                void ShowRow() => row.Text = GetString(Resource.String.topic_content_row, section.Name, section.ItemsCount ?? "0", section.TimeTotal ?? "0h", section.TimePerDay ?? "0m");
                ShowRow();
                section.PropertyChanged += (_, _) => ShowRow();
                contentTable.AddView(row);

                // The section's importance and complexity levels, each chosen or not.
                var levels = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
                void AddLevel(int id, string name, LevelSelection selection)
                {
                    // The box is checked when the selection holds the level's id, and a tick sets
                    // or clears that id. A change in the selection rechecks the box, and setting
                    // the same state again raises no CheckedChange, so the two do not loop.
                    var check = new CheckBox(Context) { Text = name, Checked = selection.Selected.Contains(id) };
                    check.CheckedChange += (_, e) => selection.SetSelected(id, e.IsChecked);
                    selection.PropertyChanged += (_, _) => check.Checked = selection.Selected.Contains(id);
                    levels.AddView(check);
                }

                // Under each section's text row, importance levels come first and then complexity
                // levels, all in one horizontal row.
                foreach (var level in filter.ContentTable.ImportanceLevels)
                    AddLevel(level.Id, level.Name, section.Importance);
                foreach (var level in filter.ContentTable.ComplexityLevels)
                    AddLevel(level.Id, level.Name, section.Complexity);
                contentTable.AddView(levels);
            }
        }

        /// <summary>
        /// An applied filter is handed to the content page, which shows the bullets and content it keeps.
        /// </summary>
        private void Filter_Changed(object sender, System.EventArgs e)
        {
            var filter = ViewModel.Filter;
            // Both filters are serialized to JSON and placed as the call's arguments, so the page
            // receives them as JavaScript values, not strings. No result is awaited, since the
            // callback is null.
            var bullets = JsonConvert.SerializeObject(filter.BulletsFilter.GetHtmlBulletsFilter());
            var contents = JsonConvert.SerializeObject(filter.ContentTable.GetHtmlContentFilter());
            content.EvaluateJavascript($"applyFilter({bullets}, {contents});", null);
        }

        /// <summary>
        /// The flash cards' switch, and the Cards tab where the topic has flash cards to show.
        /// </summary>
        private void ShowCards()
        {
            // Checked raises ShowCards_CheckedChange only on a real change, and that handler
            // writes back the same value.
            showCards.Checked = ViewModel.ShowCards;
            var enabled = ViewModel.FlashcardsEnabled;
            cardsButton.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
            // The label reads 0 until the cards load.
            cardsButton.Text = GetString(Resource.String.topic_cards, ViewModel.TopicCards?.Count ?? 0);
            // Cards load once, when flash cards are enabled and none are loaded yet. LoadCards
            // then rewrites the label.
            if (enabled && ViewModel.TopicCards == null)
                LoadCards();
        }

        /// <summary>
        /// async void, so callers never see its errors. A failure goes to ExceptionHandler and
        /// leaves the label at its old count.
        /// </summary>
        private async void LoadCards()
        {
            try
            {
                await ViewModel.GetTopicCards();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex, false);
                return;
            }

            // The view may be gone when the load ends, and then nothing is touched.
            if (View == null)
                return;
            cardsButton.Text = GetString(Resource.String.topic_cards, ViewModel.TopicCards?.Count ?? 0);
            // An open Cards tab is rebuilt with the new cards.
            if (ViewModel.ActiveTab == TopicTab.TopicCards)
                ShowTab(TopicTab.TopicCards);
        }

        private void CommentsTotal_CountChanged(object sender, System.EventArgs e) => ShowCommentsTotal();

        /// <summary>
        /// Five comments read "Comments (5)" in the localized word.
        /// </summary>
        private void ShowCommentsTotal() => commentsButton.Text = $"{Localizer.Localize("Comments")} ({ViewModel.CommentsTotal.Count})";

        /// <summary>
        /// A note typed under the notes, as a note on the loaded topic.
        /// </summary>
        private NoteContainer NewNote(string text)
        {
            var topic = ViewModel.Topic;
            // Before the topic has loaded there is nothing to attach a note to, so null goes back
            // to the caller.
            if (topic == null)
            {
                return null;
            }

            // The topic id must parse as an int, or int.Parse throws. A missing or non-numeric
            // specialty id becomes 0: topic "42" with no specialty gives TopicId 42 and
            // SpecialtyId 0. ActionDate is local time.
            var note = new TopicNote
            {
                TopicId = int.Parse(topic.Id),
                Text = text,
                IsNote = true,
                IsHighlight = false,
                ActionDate = System.DateTime.Now,
                SpecialtyId = int.TryParse(topic.Speciality?.Id, out var specialty) ? specialty : 0,
            };
            // The container is made by the view model from the topic and the new note.
            return TopicViewModel.CreateNoteContainer(topic, note);
        }

        /// <summary>
        /// The modal a tab shows: its images, list, cards or comments.
        /// </summary>
        private static TopicModalType? ModalOf(TopicTab tab) => tab switch
        {
            TopicTab.PrimaryImages or TopicTab.EmbeddedImages => TopicModalType.Images,
            TopicTab.Questions => TopicModalType.Questions,
            TopicTab.Cases => TopicModalType.Cases,
            TopicTab.Videos => TopicModalType.Media,
            TopicTab.Evidence => TopicModalType.Evidence,
            TopicTab.Techniques => TopicModalType.Techniques,
            TopicTab.Comments => TopicModalType.Comments,
            TopicTab.Cards or TopicTab.TopicCards => TopicModalType.Cards,
            _ => null,
        };

        /// <summary>
        /// A tab's button opens its tab anew, also when it is the open one (its images may have
        /// been closed on their own).
        /// </summary>
        private void Open(TopicTab tab)
        {
            // Passing through None lets the model see a change even when the open tab is chosen
            // again, so its binding fires and ShowTab runs.
            if (ViewModel.ActiveTab == tab)
                ViewModel.OpenTab(TopicTab.None);
            ViewModel.OpenTab(tab);
        }

        private void ShowTab(TopicTab tab)
        {
            // ShowTab runs on every ActiveTab change. It shows the tab's own modal and closes the
            // others. Tabs with no modal, such as None, map to null, which closes the popup and
            // the images and hides the panel.
            var modal = ModalOf(tab);
            ShowComments(modal == TopicModalType.Comments);
            // For an image tab, the primary or embedded collection is shown. Otherwise an image
            // dialog still open under ImagesTag is dismissed.
            if (ImagePagerlWillShow)
                ShowImagePagerModal(tab == TopicTab.PrimaryImages ? ViewModel.PrimaryImages : ViewModel.EmbeddedImages);
            else if (ChildFragmentManager.FindFragmentByTag(ImagesTag) is AndroidX.Fragment.App.DialogFragment images)
                images.Dismiss();

            // Cases, media, techniques and cards share the list panel.
            var listed = modal is TopicModalType.Cases or TopicModalType.Media or TopicModalType.Techniques or TopicModalType.Cards;
            // The expand animation runs only when the panel was hidden, so switching between
            // listed tabs does not replay it. It gets 0 and the parent's height and lasts the
            // platform's short animation time.
            if (listed && tabPanel.Visibility != ViewStates.Visible)
            {
                tabPanel.Visibility = ViewStates.Visible;
                var expand = new TopicBottomBarExpandAnimation(tabPanel, 0, ((View)tabPanel.Parent).Height);
                expand.Duration = Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
                tabPanel.StartAnimation(expand);
            }
            else if (!listed)
            {
                tabPanel.Visibility = ViewStates.Gone;
            }

            // Each listed tab gets a new adapter when it opens. The first page is asked for unless
            // a load is already running, and its errors are not forwarded.
            switch (modal)
            {
                case TopicModalType.Cases:
                    // The case cards open their case themselves.
                    tabList.Adapter = new InfiniteCollectionExAdapter<CaseBrief, InfiniteCollectionEx<CaseBrief>, CaseViewHolder>(
                        ViewModel.LinkedCases, Resource.Layout.activity_dashboard);
                    ViewModel.LinkedCases.LoadMore.ExecuteIfNotRunning(forwardErrors: false);
                    break;
                case TopicModalType.Media:
                    // The video cards open their video themselves.
                    tabList.Adapter = new InfiniteCollectionExAdapter<VideoBrief, InfiniteCollectionEx<VideoBrief>, VideoViewHolder>(
                        ViewModel.LinkedVideos, Resource.Layout.VideoItems_Layout);
                    ViewModel.LinkedVideos.LoadMore.ExecuteIfNotRunning(forwardErrors: false);
                    break;
                case TopicModalType.Techniques:
                    // The list uses the Original collection, which TabList_ItemClick also indexes,
                    // so row positions match guides.
                    tabList.Adapter = new InfiniteCollectionExAdapter<TechniqueGuideBriefModel, InfiniteCollectionEx<TechniqueGuideBriefModel>, TechniqueGuideViewHolder>(
                        ViewModel.LinkedTechniqueGuides.Original, Resource.Layout.item_qbank_list_row);
                    ViewModel.LinkedTechniqueGuides.LoadMore.ExecuteIfNotRunning(forwardErrors: false);
                    break;
                case TopicModalType.Cards:
                    // Cards show only as their questions. Before the cards load, the list is
                    // empty.
                    tabList.Adapter = new ArrayAdapter(Context, Resource.Layout.discipline_item,
                        (ViewModel.TopicCards ?? new List<Core.Data.Cards.TopicCard>()).Select(x => x.Question).ToArray());
                    break;
            }
        }

        /// <summary>
        /// Opens the comments popup in its container over the screen, or removes it.
        /// </summary>
        private void ShowComments(bool show) => ChildFragmentManager.ShowFragment<CommentsPopupFragment>(Resource.Id.topic_comments_popup, show);

        /// <summary>
        /// True while the active tab is the primary or embedded images.
        /// </summary>
        public bool ImagePagerlWillShow => ViewModel.ActiveTab is TopicTab.PrimaryImages or TopicTab.EmbeddedImages;

        /// <summary>
        /// Shows a media collection's images full screen, once.
        /// </summary>
        public void ShowImagePagerModal<T>(T parameters)
        {
            // Only media collections are shown, and only while no image dialog exists, so repeated
            // calls do not stack dialogs. The pager opens at the collection's current item.
            if (parameters is MediaCollection media && ChildFragmentManager.FindFragmentByTag(ImagesTag) == null)
                MediaCollectionDialogFragment.Create(media.Items.ToList(), media.Current.Value).Show(ChildFragmentManager, ImagesTag);
        }

        public CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.CommentsPopup;

        /// <summary>
        /// The dialog reads whichever filter ShowFilterDialog set last.
        /// </summary>
        BreakdownFilter BreakdownFilterDialogFragment.IFilterHost.Filter => shownFilter;

        private void ShowFilterDialog(BreakdownFilter filter)
        {
            shownFilter = filter;
            // The dialog is shown under its class name as the tag.
            new BreakdownFilterDialogFragment().Show(ChildFragmentManager, nameof(BreakdownFilterDialogFragment));
        }

        private void Tagged_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Only a real change is written, so a state set from the model's binding is not sent
            // back.
            if (ViewModel.IsTagged.Value != e.IsChecked)
                ViewModel.IsTagged.Value = e.IsChecked;
        }

        private void ShowCards_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) => ViewModel.ShowCards = e.IsChecked;

        private void PodcastButton_Click(object sender, System.EventArgs e) => ViewModel.PodcastButton.Click();

        /// <summary>
        /// Each tap toggles the notes panel between shown and gone.
        /// </summary>
        private void NotesButton_Click(object sender, System.EventArgs e) =>
            notesPanel.Visibility = notesPanel.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

        /// <summary>
        /// The button is visible only while ShowFilter last saw a filter.
        /// </summary>
        private void ContentFilterButton_Click(object sender, System.EventArgs e) => ShowFilterDialog(ViewModel.Filter.BulletsFilter);

        private void QuestionsFilterButton_Click(object sender, System.EventArgs e) => ShowFilterDialog(ViewModel.Questions.Filter);

        private void FilterApply_Click(object sender, System.EventArgs e) => ViewModel.Filter.ApplyFilter.Execute(null);

        private void FilterRevert_Click(object sender, System.EventArgs e) => ViewModel.Filter.Revert.Execute(null);

        private void CasesButton_Click(object sender, System.EventArgs e) => Open(TopicTab.Cases);

        private void VideosButton_Click(object sender, System.EventArgs e) => Open(TopicTab.Videos);

        private void TechniquesButton_Click(object sender, System.EventArgs e) => Open(TopicTab.Techniques);

        private void CardsButton_Click(object sender, System.EventArgs e) => Open(TopicTab.TopicCards);

        private void CommentsButton_Click(object sender, System.EventArgs e) => Open(TopicTab.Comments);

        /// <summary>
        /// Closing sets no tab, so ShowTab hides the panel and closes the popup and images.
        /// </summary>
        private void TabClose_Click(object sender, System.EventArgs e) => ViewModel.OpenTab(TopicTab.None);

        private void TabList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Only a tap in the techniques list acts here; taps in the other tabs do nothing in
            // this handler.
            if (ViewModel.ActiveTab == TopicTab.Techniques)
            {
                var guide = ViewModel.LinkedTechniqueGuides.Original.Items[e.Position];
                // The guide opens through the navigation service, found by its id and title.
                ObjectFactory.Instance.Get<INavigationService>().ShowTechniqueGuide(new ObjectLink(guide.ItemId, guide.ItemTitle));
            }
        }

        /// <summary>
        /// A linked technique guide: its title and subspecialty.
        /// </summary>
        public class TechniqueGuideViewHolder : Java.Lang.Object, IViewHolder<TechniqueGuideBriefModel>
        {
            private TextView title;
            private TextView subtitle;

            public void Initialize(View view)
            {
                title = view.FindViewById<TextView>(Resource.Id.row_title);
                subtitle = view.FindViewById<TextView>(Resource.Id.row_subtitle);
            }

            public void UpdateData(TechniqueGuideBriefModel model)
            {
                title.Text = model.ItemTitle;
                // A guide with no subspecialty gets an empty subtitle.
                subtitle.Text = model.ItemSubspecialty?.Title;
            }
        }
    }
}
