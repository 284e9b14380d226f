using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.QBank;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
    /// <summary>
    /// One day of a study plan, a page of the days pager: the day's steps, each headed by its title
    /// and listing its topics, techniques, content and tests; a tap opens the item.
    /// </summary>
    public class StudyPlanDayViewFragment : BaseViewModelFragment2<StudyPlanDayViewModel>
    {
        private RecyclerView list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            list = new RecyclerView(Context);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            return list.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(
                this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
                this.SetBinding(() => ViewModel.IsLoaded).WhenSourceChanges(() =>
                {
                    if (ViewModel.IsLoaded)
                        list.SetAdapter(new DayAdapter(ViewModel.BuildLayout()));
                }),
                this.SetBinding(() => ViewModel.IsBusy).WhenSourceChanges(() => View.SetBusy(ViewModel.IsBusy)));
        }

        private class DayAdapter : TreeAdapter
        {
            private readonly StudyPlanDayViewModel.DayLayout layout;

            public DayAdapter(StudyPlanDayViewModel.DayLayout layout)
            {
                this.layout = layout;
                AddDecoration(new ExpandCollapseDecoration());
                AddDecoration(new OpenTechniqueDecoration(layout));
                SetTree(layout.Tree);
            }

            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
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
                System.Action open = () => layout.NavigateTo(node);
                switch (holder)
                {
                    case TopicItemHolder topic:
                        topic.Bind(node.GetData<DayTopic>());
                        topic.OnClick = open;
                        break;
                    case TechniqueItemHolder technique:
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
                        text.Text.Text = node.NodeType == StudyPlanDayViewModel.DayLayout.StepHeader
                            ? node.GetData<Step>().Title
                            : null;
                        break;
                }
            }

            private static void BindContent(ContentItemHolder holder, Node node)
            {
                var item = node.GetData<DayContentItem>();
                holder.Title.Text = item switch
                {
                    DayArticle article => article.Article.Title,
                    DayVideo video => video.Video.Title,
                    DayCase @case => @case.Case.Question,
                    DayLink link => link.Link.Title,
                    _ => null
                };
                holder.DisplaySubtitleAsTag(false);
                holder.SetProgressColors(node.NodeType switch
                {
                    StudyPlanDayViewModel.DayLayout.Video => ProgressColors.Video,
                    StudyPlanDayViewModel.DayLayout.Case => ProgressColors.Case,
                    _ => ProgressColors.Evidence
                });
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

            public bool CanAttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder) => holder is TechniqueItemHolder;

            public void AttachTo(TreeAdapter adapter, RecyclerView.ViewHolder holder)
            {
                holder.ItemView.Click += (sender, args) => layout.NavigateTo(adapter.Tree.GetNode(holder.AdapterPosition));
            }
        }

        private class TextViewHolder : RecyclerView.ViewHolder
        {
            public TextViewHolder(TextView view) : base(view) => Text = view;

            public TextView Text { get; }
        }
    }
}
