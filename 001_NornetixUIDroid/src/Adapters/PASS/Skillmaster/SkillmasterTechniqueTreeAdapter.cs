/*
 * Builds a collapsible tree from a specialty's map model and renders it through the TreeAdapter
 * base. The constructor registers two decorations and then builds the first tree: one decoration
 * copies a chapter node's expand state back into its entry, and the other opens a technique guide
 * on click. BuildTree produces a chapter-and-technique tree for milestone models and a
 * section-chapter-technique tree otherwise, and NotifyMapChanged rebuilds it from the model.
 * GetNodeViewType maps each node's data type to a view type constant, which the create and bind
 * overrides use to pick and fill a holder. Negative progress values are shown as absent.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

using Nornetix.Core.BusinessLogic.SkillMaster.Pass;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Base;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.Core.Presentation.SkillMaster;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Maps;

using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Adapters.PASS.Skillmaster
{
    public class SkillmasterTechniqueTreeAdapter : TreeAdapter
    {
        /// <summary>
        /// View type constants; 0 is reserved for unknown data, which OnCreateNodeViewHolder
        /// rejects.
        /// </summary>
        public const int Section = 1;
        public const int Chapter = 2;
        public const int Item = 3;

        private readonly SpecialtySkillmasterViewModel _model;

        public SkillmasterTechniqueTreeAdapter(SpecialtySkillmasterViewModel model)
        {
            _model = model;
            // Writing the state into the MapChapterEntry lets it survive rebuilds, because both
            // builders seed chapter nodes from entry.Expanded; the cast assumes the toggled node
            // holds a chapter.
            AddDecoration(MapChapterViewHolder.CreateExpandCollapseInteraction(node =>
            {
                bool expanded = node.Expanded;

                var data = (MapChapterEntry)node.Data;
                data.Expanded = expanded;
            }));
            AddDecoration(MapItemViewHolder.CreateClickInteraction(node =>
            {
                var technique = node.GetData<TechniqueGuideLink>();
                // The navigation service is looked up from ObjectFactory on every click rather
                // than cached.
                ObjectFactory.Instance.Get<INavigationService>().ShowTechniqueGuide(technique);
            }));
            // Decorations are registered before the first SetTree, so the initial tree already has
            // both interactions.
            SetTree(BuildTree());
        }

        public void NotifyMapChanged()
        {
            // Replaces the whole tree; chapter expand state survives through the entries, while
            // section nodes start expanded again.
            SetTree(BuildTree());
        }

        private Tree BuildTree()
        {
            if (_model.IsMilestone)
            {
                // Milestone models skip section nodes entirely, so their chapters become top-level
                // nodes.
                return BuildFlatTree();
            }
            return BuildRegularTree();
        }

        private Tree BuildFlatTree()
        {
            var tree = new Tree();
            // Chapters of all sections are concatenated in section order; for example, sections A
            // (chapters a1, a2) and B (chapter b1) give top-level nodes a1, a2, b1.
            foreach (var entry in _model.Sections.SelfOrEmpty().SelectMany(x => _model.GetChapters(x).SelfOrEmpty()))
            {
                // Expanded is restored from the entry, as in BuildRegularTree.
                var node = new Node { Data = entry, Expanded = entry.Expanded };
                foreach (var technique in _model.GetTopics(entry).SelfOrEmpty())
                {
                    var itemNode = new Node {Data = technique};
                    node.Children.Add(itemNode);
                }
                tree.Children.Add(node);
            }
            return tree;
        }
        private Tree BuildRegularTree()
        {
            var tree = new Tree();
            foreach (var section in _model.Sections.SelfOrEmpty())
            {
                // Section nodes are always created expanded, since no decoration stores their
                // state.
                var sectionNode = new Node { Data = section, Expanded = true };
                foreach (var chapter in _model.GetChapters(section).SelfOrEmpty())
                {
                    var chapterNode = new Node { Data = chapter, Expanded = chapter.Expanded };
                    foreach (var technique in _model.GetTopics(chapter).SelfOrEmpty())
                    {
                        var techniqueNode = new Node { Data = technique };
                        chapterNode.Children.Add(techniqueNode);
                    }
                    sectionNode.Children.Add(chapterNode);
                }
                tree.Children.Add(sectionNode);
            }
            return tree;
        }
        public override int GetNodeViewType(Node node)
        {
            if (node.Data is MapSectionEntry)
            {
                return Section;
            }
            if (node.Data is MapChapterEntry)
            {
                return Chapter;
            }
            if (node.Data is TechniqueGuideLink)
            {
                return Item;
            }
            // Any other data type yields 0, which makes OnCreateNodeViewHolder throw.
            return 0;
        }
        public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == Section)
            {
                var viewHolder = MapSectionViewHolder.Create(parent);
                // The icon and tint are applied once at creation rather than at bind time; this
                // works because the specialty color comes from the adapter's single model.
                var color = Android.Graphics.Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(_model.Specialty.Id));
                var icon = ContextCompat.GetDrawable(parent.Context, Resource.Drawable.map_milestone);
                viewHolder.Icon.SetImageDrawable(icon);
                viewHolder.Icon.SetColorFilter(color);
                return viewHolder;
            }
            if (viewType == Chapter)
            {
                // Chapter and item holders are created with the same pair of options.
                return MapChapterViewHolder.Create(parent, PassPeakInfo.NA, PassPeakInfo.WithPreview);
            }
            if (viewType == Item)
            {
                return MapItemViewHolder.Create(parent, PassPeakInfo.NA, PassPeakInfo.WithPreview);
            }
            throw new ArgumentException($"ViewType='{viewType}' is not supported", nameof(viewType));
        }

        public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
        {
            if (holder.ItemViewType == Section)
            {
                var viewHolder = (MapSectionViewHolder)holder;
                var data = (MapSectionEntry) node.Data;
                viewHolder.Title.Text = data.Name;
            }
            else if (holder.ItemViewType == Chapter)
            {
                var viewHolder = (MapChapterViewHolder) holder;
                var data = (MapChapterEntry) node.Data;
                viewHolder.Title.Text = data.Title;
                // Binding without animation lets a recycled holder snap to the stored state
                // instead of replaying the expand animation.
                viewHolder.SetExpanded(data.Expanded, animated: false);

                // The main and preview displays receive identical values.
                Bind(viewHolder.PatientCare, data);
                Bind(viewHolder.PatientCarePreview, data);
            }
            else if (holder.ItemViewType == Item)
            {
                var viewHolder = (MapItemViewHolder)holder;
                var data = (TechniqueGuideLink)node.Data;
                viewHolder.Title.Text = data.Title;

                Bind(viewHolder.PatientCare, data);
                Bind(viewHolder.PatientCarePreview, data);
            }
        }

        private static void Bind(IPatientCareDisplay display, MapChapterEntry chapter)
        {
            // A negative value means no progress; for example, TaskProgress -1 becomes null, while
            // 0 stays 0 and is shown as zero progress.
            int? progress = chapter.TaskProgress < 0 ? (int?) null : chapter.TaskProgress;
            int? progress2 = chapter.SmProgress < 0 ? (int?) null : chapter.SmProgress;
            display.TaskProgress = progress;
            display.SelfProgress = progress2;
            // Chapters show their AverageLevel, while techniques show their own Level.
            display.AchievedLevel = chapter.AverageLevel;
        }
        private static void Bind(IPatientCareDisplay display, TechniqueGuideLink technique)
        {
            int? progress = technique.TaskProgress < 0 ? (int?)null : technique.TaskProgress;
            int? progress2 = technique.SmProgress < 0 ? (int?)null : technique.SmProgress;
            display.TaskProgress = progress;
            display.SelfProgress = progress2;
            display.AchievedLevel = technique.Level;
        }
    }
}
