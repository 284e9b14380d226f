/*
 * One day page of a study plan, built in code. It stacks a header, a completion arc, scheduled
 * counts, a DoneDueView, a Conference/Reading selector and a list. Bindings fill these once the
 * view model has loaded. ShowSelectedType gives the list a fresh tree adapter each time:
 * ConferenceAdapter for the day's sessions or DayAdapter for its reading, both built from a layout
 * the view model returns. ProgressChanged refreshes the counts and rebinds the rows already shown.
 * Both adapters map node types to view holders, and taps go to the layout's NavigateTo with the
 * tapped node.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.QBank;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.SmartLearning;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    /// <summary>
    /// One day of a study plan, a page of the days pager: its number and date, the day's
    /// completion and its activities done and due, its due and done questions and cards (DoneDueView, with their View and Take), and
    /// either its conference sessions (title, chairs, pre-reading, schedule) or its reading, the
    /// day's summary then the steps each headed by its title and listing its topics, techniques,
    /// content and tests; a tap opens the item. The Conference/Reading choice shows only on a day
    /// with sessions.
    /// </summary>
    public class StudyPlanDayViewFragment : BaseViewModelFragment2<StudyPlanDayViewModel>, IHasDoneDueView
    {
        /// <summary>
        /// The view fields are only meaningful between OnCreateView and OnDestroyView.
        /// </summary>
        private RecyclerView list;
        private ArcProgressView completion;
        private SegmentedControl selector;
        private TextView header;
        private TextView scheduled;

        /// <summary>
        /// Exposed through IHasDoneDueView and assigned in OnCreateView.
        /// </summary>
        public DoneDueView DoneDueCounts { get; set; }

        /// <summary>
        /// Only valid once the view exists, since it casts View.
        /// </summary>
        public ViewGroup GetRootView() => (ViewGroup)View;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

            header = new TextView(Context);
            root.AddView(header);

            completion = new ArcProgressView(Context);
            completion.Title.Text = "Completed";
            root.AddView(completion, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal });

            scheduled = new TextView(Context);
            root.AddView(scheduled);

            DoneDueCounts = new DoneDueView(Context);
            root.AddView(DoneDueCounts, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            selector = new SegmentedControl(Context);
            selector.TintColor = Android.Graphics.Color.ParseColor(Core.Presentation.Common.UITheme.ColorSchema.StateSwitchBackground);
            // Segment 0 is Conference and 1 is Reading; ShowSelectedType relies on this order.
            selector.SetSegments(new[] { "Conference", "Reading" });
            // Hidden until loading tells whether the day has conferences.
            selector.Visibility = ViewStates.Gone;
            root.AddView(selector, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            list = new RecyclerView(Context);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            // Zero height with weight 1 lets the list fill the height left under the rows above.
            root.AddView(list, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));
            return root.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(
                this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
                this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(() =>
                {
                    // Nothing is shown before loading ends; header, selector, list and counts are
                    // filled together afterwards.
                    if (ViewModel.IsLoaded)
                    {
                        header.Text = GetString(Resource.String.study_plan_day_header, ViewModel.DayNumber, ViewModel.DayDate);
                        // The selector shows only on a day with conferences.
                        selector.SetVisibleOrGone(ViewModel.HasConferences);
                        ShowSelectedType();
                        ShowDoneDue();
                    }
                }),
                this.SetBinding(() => ViewModel.SelectedTypeIndex).WhenSourceChanges(() =>
                {
                    // The model's index is pushed to the selector and the list rebuilt to match.
                    selector.SelectedIndex = ViewModel.SelectedTypeIndex;
                    ShowSelectedType();
                }),
                this.SetBinding(() => ViewModel.Completion).WhenSourceChanges(() => completion.Percent = ViewModel.Completion),
                this.SetBinding(() => ViewModel.Scheduled).WhenSourceChanges(() => scheduled.Text = GetString(Resource.String.study_plan_day_scheduled,
                    ViewModel.Scheduled.Activities.Done, ViewModel.Scheduled.Activities.Total, ViewModel.Scheduled.Activities.Due)),
                this.SetBinding(() => ViewModel.IsBusy).WhenSourceChanges(() =>
                {
                    // The busy flag changes both the busy display of the view and the DoneDueView.
                    View.SetBusy(ViewModel.IsBusy);
                    ShowDoneDue();
                }));

            // Both handlers are removed in OnDestroyView, so view model events never reach a
            // destroyed view.
            selector.CheckedChange += Selector_CheckedChange;
            ViewModel.ProgressChanged += ViewModel_ProgressChanged;
        }

        public override void OnDestroyView()
        {
            selector.CheckedChange -= Selector_CheckedChange;
            ViewModel.ProgressChanged -= ViewModel_ProgressChanged;
            base.OnDestroyView();
        }

        /// <summary>
        /// The day's progress read again (coming back to it): its panels, and its rows their items' progress.
        /// </summary>
        private void ViewModel_ProgressChanged(object sender, System.EventArgs e)
        {
            // Counts are shown again, and existing rows rebind with current progress without
            // rebuilding the tree; before loading there is no adapter and the call is skipped.
            ShowDoneDue();
            list.GetAdapter()?.NotifyDataSetChanged();
        }

        /// <summary>
        /// The day's questions and cards (cards only on a day that has them), once loaded.
        /// </summary>
        private void ShowDoneDue()
        {
            // Before loading the model has no questions or cards to show.
            if (ViewModel.IsLoaded)
                DoneDueCounts.Show(ViewModel.IsBusy, ViewModel.Questions, ViewModel.Cards);
        }

        private void Selector_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // A negative index means nothing is checked and is not passed on.
            if (selector.SelectedIndex >= 0)
                ViewModel.SelectedTypeIndex = selector.SelectedIndex;
        }

        /// <summary>
        /// Index 0 is the day's conference sessions, any other its reading.
        /// </summary>
        private void ShowSelectedType()
        {
            // Without loading there is no layout to build.
            if (!ViewModel.IsLoaded)
                return;
            // Conferences need both a conference day and index 0: a conference day on index 1
            // shows Reading, and a day without conferences always shows Reading whatever the
            // index.
            if (ViewModel.HasConferences && ViewModel.SelectedTypeIndex == 0)
                list.SetAdapter(new ConferenceAdapter(ViewModel.BuildConferenceLayout()));
            else
                list.SetAdapter(new DayAdapter(ViewModel.BuildLayout(true)));
        }

        private class ConferenceAdapter : TreeAdapter
        {
            /// <summary>
            /// A single 12-hour formatter shared by every conference adapter.
            /// </summary>
            private static readonly TimeFormatter12Hours Time = new TimeFormatter12Hours();
            private readonly StudyPlanDayViewModel.ConferenceLayout layout;

            public ConferenceAdapter(StudyPlanDayViewModel.ConferenceLayout layout)
            {
                this.layout = layout;
                SetTree(layout.Tree);
            }

            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                // The view type is read as a ConferenceItemType; any other value gets a plain text
                // row.
                switch ((ConferenceItemType)viewType)
                {
                    case ConferenceItemType.Title:
                        return ConferenceTitleViewHolder.Create(parent);
                    case ConferenceItemType.CourseChair:
                        return ConferenceCourseChairViewHolder.Create(parent);
                    case ConferenceItemType.TimeSlot:
                        return ConferenceTimeSlotViewHolder.Create(parent);
                    case ConferenceItemType.Document:
                        return ConferenceDocumentViewHolder.Create(parent);
                    default:
                        return new TextViewHolder(new TextView(parent.Context));
                }
            }

            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                // Content is null when the node's data is not an ITreeNode, and each case then
                // shows empty texts.
                var content = (node.Data as ITreeNode)?.NodeContent;
                switch (holder)
                {
                    case ConferenceTitleViewHolder title:
                        // The title holds up to three strings, taken as header, time and location;
                        // missing entries show nothing.
                        var texts = content?.GetData<IList<string>>();
                        title.Header.Text = texts?.ElementAtOrDefault(0);
                        title.Time.Text = texts?.ElementAtOrDefault(1);
                        title.Location.Text = texts?.ElementAtOrDefault(2);
                        break;
                    case ConferenceCourseChairViewHolder chairs:
                        // The first chair by name, the others as a count; a tap lists them all.
                        var moderators = content?.GetData<ConferenceModeratorsModel>()?.Moderators ?? new List<Core.Data.UserBrief>();
                        chairs.Moderators.Text = moderators.Select(x => $"{x.FirstName} {x.LastName}").FirstOrDefault();
                        // Three moderators show the first name and "+2"; a single moderator shows
                        // no count.
                        chairs.ModeratorsAdditionalCount.Text = moderators.Count > 1 ? $"+{moderators.Count - 1}" : null;
                        chairs.OnClick = () => layout.NavigateTo(node);
                        break;
                    case ConferenceTimeSlotViewHolder timeslot:
                        var slot = content?.GetData<Core.Data.Events.Timeslot>();
                        timeslot.Title.Text = slot?.Label;
                        // Speakers are joined with commas; with no slot the text is cleared.
                        timeslot.Speakers.Text = slot == null ? null : string.Join(", ", slot.Speakers.Select(x => x.Title));
                        timeslot.StartTime.Text = Time.Format(slot?.StartTime);
                        timeslot.EndTime.Text = Time.Format(slot?.EndTime);
                        break;
                    case ConferenceDocumentViewHolder document:
                        document.Bind(content?.GetData<Core.Data.Files.File>());
                        document.OnClick = () => layout.NavigateTo(node);
                        break;
                    case TextViewHolder text:
                        // Only section items show a title here; other text rows are blank.
                        text.Text.Text = node.Data is ConferenceSectionItem section ? section.Title : null;
                        break;
                }
            }
        }

        private class DayAdapter : TreeAdapter
        {
            private readonly StudyPlanDayViewModel.DayLayout layout;

            public DayAdapter(StudyPlanDayViewModel.DayLayout layout)
            {
                this.layout = layout;
                // Technique rows get their tap from OpenTechniqueDecoration, since binding sets no
                // click on them.
                AddDecoration(new ExpandCollapseDecoration());
                AddDecoration(new OpenTechniqueDecoration(layout));
                SetTree(layout.Tree);
            }

            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                // The four content kinds share one holder; BindContent tells them apart by the
                // node's type.
                switch (viewType)
                {
                    case StudyPlanDayViewModel.DayLayout.Topic:
                        return TopicItemHolder.Create(parent);
                    case StudyPlanDayViewModel.DayLayout.Technique:
                        return TechniqueItemHolder.Create(parent);
                    case StudyPlanDayViewModel.DayLayout.Test:
                        return TestItemHolder.Create(parent);
                    case StudyPlanDayViewModel.DayLayout.Article:
                    case StudyPlanDayViewModel.DayLayout.Video:
                    case StudyPlanDayViewModel.DayLayout.Case:
                    case StudyPlanDayViewModel.DayLayout.Link:
                        return ContentItemHolder.Create(parent);
                    default:
                        return new TextViewHolder(new TextView(parent.Context));
                }
            }

            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                // Captures this node, so a tapped row opens what it was last bound to.
                System.Action open = () => layout.NavigateTo(node);
                switch (holder)
                {
                    case TopicItemHolder topic:
                        topic.Bind(node.GetData<DayTopic>());
                        topic.OnClick = open;
                        break;
                    case TechniqueItemHolder technique:
                        // No OnClick is set; the decoration handles technique taps.
                        technique.SetTechnique(node.GetData<DayTechnique>());
                        break;
                    case TestItemHolder test:
                        test.Bind(node.GetData<UserTestRunBrief>());
                        test.OnClick = open;
                        break;
                    case ContentItemHolder content:
                        BindContent(content, node);
                        content.OnClick = open;
                        break;
                    case TextViewHolder text:
                        // Step headers show the step title and the summary its formatted counts;
                        // other text rows are blank.
                        text.Text.Text = node.NodeType switch
                        {
                            StudyPlanDayViewModel.DayLayout.StepHeader => node.GetData<Step>().Title,
                            StudyPlanDayViewModel.DayLayout.Summary => SummaryText(text.Text.Context, node.GetData<DaySummary>()),
                            _ => null
                        };
                        break;
                }
            }

            /// <summary>
            /// The specialty title may be null; the counts follow in the order topics, questions,
            /// techniques, articles, videos, cases, links.
            /// </summary>
            private static string SummaryText(Android.Content.Context context, DaySummary summary) =>
                context.GetString(Resource.String.study_plan_day_summary, summary.Specialty?.Title, summary.TopicsCount, summary.QuestionsCount,
                    summary.TechniquesCount, summary.ArticlesCount, summary.VideosCount, summary.CasesCount, summary.LinksCount);

            private static void BindContent(ContentItemHolder holder, Node node)
            {
                var item = node.GetData<DayContentItem>();
                // A case is titled by its question; an unknown item shows no title.
                holder.Title.Text = item switch
                {
                    DayArticle article => article.Article.Title,
                    DayVideo video => video.Video.Title,
                    DayCase @case => @case.Case.Question,
                    DayLink link => link.Link.Title,
                    _ => null
                };
                holder.DisplaySubtitleAsTag(false);
                // Videos and cases have their own progress colours; articles and links use the
                // Evidence colours.
                holder.SetProgressColors(node.NodeType switch
                {
                    StudyPlanDayViewModel.DayLayout.Video => ProgressColors.Video,
                    StudyPlanDayViewModel.DayLayout.Case => ProgressColors.Case,
                    _ => ProgressColors.Evidence
                });
                // Progress comes from the item itself, so NotifyDataSetChanged shows new values
                // once the items have been read again.
                holder.SetProgressValue(item.Progress);
            }
        }

        /// <summary>
        /// Technique rows have no click of their own: a tap opens the node at the row's position
        /// when tapped.
        /// </summary>
        private class OpenTechniqueDecoration : ITreeNodeViewHolderDecoration
        {
            private readonly StudyPlanDayViewModel.DayLayout layout;

            public OpenTechniqueDecoration(StudyPlanDayViewModel.DayLayout layout) => this.layout = layout;

            /// <summary>
            /// Attaches only to technique rows.
            /// </summary>
            public bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder) => holder is TechniqueItemHolder;

            public void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
            {
                // The position is read at tap time, so a recycled holder opens the node now at its
                // position rather than the one it first showed.
                holder.ItemView.Click += (sender, args) => layout.NavigateTo(adapter.Tree.GetNode(holder.AdapterPosition));
            }
        }

        private class TextViewHolder : RecyclerView.ViewHolder
        {
            /// <summary>
            /// Keeps the TextView so binding can set its text without a lookup.
            /// </summary>
            public TextViewHolder(TextView view) : base(view) => Text = view;

            public TextView Text { get; }
        }
    }
}
