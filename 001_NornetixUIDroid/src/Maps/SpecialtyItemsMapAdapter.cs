/*
 * Shows a specialty's map in a RecyclerView as an expandable tree of sections, chapters and items,
 * built on TreeAdapter. The constructor registers expand/collapse and item-click decorations, then
 * builds the tree from the view model's TreeSections, and each NotifyMapChanged call rebuilds it.
 * A node's tree level is used as its view type, which picks both the holder to create and the bind
 * routine. Expansion state is stored on the Chapter objects, so a rebuild restores it.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Maps;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Controls.PassPeak;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.Core.Presentation.Common.UITheme;
using Color = Android.Graphics.Color;

namespace Nornetix.UI.Droid.Maps
{
    /// <summary>
    /// Subclasses can replace BuildTree and the OnCreate hooks, but the section icon and its tint
    /// are still applied around the section hook.
    /// </summary>
    public class SpecialtyItemsMapAdapter : TreeAdapter
    {
        private readonly SpecialtyItemsMapViewModel _model;
        private readonly Options _options;

        /// <summary>
        /// These values must equal the levels that GetNodeViewType returns: sections at 1, chapters
        /// at 2, items at 3.
        /// </summary>
        protected const int SectionViewType = 1;
        protected const int ChapterViewType = 2;
        protected const int ItemViewType = 3;

        public SpecialtyItemsMapAdapter(SpecialtyItemsMapViewModel model, Options options)
        {
            _model = model;
            _options = options;

            // Writes each toggle back to the Chapter, because BuildTree reads chapter.Expanded and
            // would otherwise reopen or close chapters on rebuild.
            AddDecoration(MapChapterViewHolder.CreateExpandCollapseInteraction(node =>
            {
                node.GetData<Chapter>().Expanded = node.Expanded;
            }));

            // Tapping an item hands its Item to the view model's ShowItem command.
            AddDecoration(MapItemViewHolder.CreateClickInteraction(node =>
            {
                var item = node.GetData<Item>();
                _model.ShowItem.Execute(item);
            }));

            NotifyMapChanged();
        }

        /// <summary>
        /// Call after the model's sections, chapters or items change; the whole tree is rebuilt,
        /// not patched.
        /// </summary>
        public void NotifyMapChanged()
        {
            SetTree(BuildTree());
        }

        protected virtual Tree BuildTree()
        {
            var tree = new Tree();
            AppendMapTo(tree);
            return tree;
        }

        /// <summary>
        /// Adds one node per section, chapter and item, in model order; sections start expanded,
        /// chapters take their stored state, and item nodes have no children.
        /// </summary>
        protected void AppendMapTo(Node tree)
        {
            foreach (var section in _model.TreeSections)
            {
                var sectionNode = new Node
                {
                    Expanded = true,
                    Data = section,
                };

                foreach (var chapter in section.Chapters)
                {
                    var chapterNode = new Node
                    {
                        Expanded = chapter.Expanded,
                        Data = chapter,
                    };

                    foreach (var item in chapter.Items)
                    {
                        var itemNode = new Node
                        {
                            Data = item,
                        };

                        chapterNode.Children.Add(itemNode);
                    }

                    sectionNode.Children.Add(chapterNode);
                }

                tree.Children.Add(sectionNode);
            }
        }

        public override int GetNodeViewType(Node node)
        {
            // Because the level is the view type, any node outside levels 1 to 3 ends in
            // OnCreateNodeViewHolder's exception.
            return node.GetPath().Level;
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);

            // Sets the limit now and again on each layout change, since the height is only known
            // after layout.
            UpdateRecycledViewLimit(recyclerView);
            recyclerView.LayoutChange += OnRecylerViewLayoutChange;
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            // Unsubscribing stops a detached RecyclerView from calling back into this adapter.
            recyclerView.LayoutChange -= OnRecylerViewLayoutChange;
        }

        private void OnRecylerViewLayoutChange(object sender, View.LayoutChangeEventArgs e)
        {
            UpdateRecycledViewLimit((RecyclerView)sender);
        }

        private static void UpdateRecycledViewLimit(RecyclerView recyclerView)
        {
            float multiplier = recyclerView.Context.Resources.DisplayMetrics.Density;
            float itemHeight = 50;
            // Pixels divided by density give dp, and dividing by a 50 dp row gives the rows on
            // screen, rounded up: 1920 px at density 3 is 640 dp, 12.8 rows, limit 13.
            int minViewsLimit = (int)Math.Ceiling(recyclerView.Height / multiplier / itemHeight);
            // Five rows or fewer, including an unmeasured height of 0, leave the pool's limits
            // unchanged.
            if (minViewsLimit > 5)
            {
                var recycledPool = recyclerView.GetRecycledViewPool();
                // For 13 rows, chapters keep Math.Min(13, 10) = 10 spare views and items keep
                // Math.Max(13, 10) = 13; sections are not adjusted.
                recycledPool.SetMaxRecycledViews(ChapterViewType, Math.Min(minViewsLimit, 10));
                recycledPool.SetMaxRecycledViews(ItemViewType, Math.Max(minViewsLimit, 10));
            }
        }

        public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == SectionViewType)
            {
                return CreateSectionViewHolder(parent);
            }

            if (viewType == ChapterViewType)
            {
                return CreateChapterViewHolder(parent);
            }

            if (viewType == ItemViewType)
            {
                return CreateItemViewHolder(parent);
            }

            // An unknown type fails here, whereas OnBindNodeViewHolder simply skips it.
            throw new ArgumentException($"ViewType='{viewType}' is not supported", nameof(viewType));
        }

        public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
        {
            if (holder.ItemViewType == ChapterViewType)
            {
                var chapterViewHolder = (MapChapterViewHolder)holder;
                OnBindChapterViewHolder(node, chapterViewHolder);
                return;
            }

            if (holder.ItemViewType == SectionViewType)
            {
                var sectionViewHolder = (MapSectionViewHolder)holder;
                OnBindSectionHolder(node, sectionViewHolder);
                return;
            }

            if (holder.ItemViewType == ItemViewType)
            {
                var unitViewHolder = (MapItemViewHolder)holder;
                OnBindItemViewHolder(node, unitViewHolder);
            }
        }

        private MapSectionViewHolder CreateSectionViewHolder(ViewGroup parent)
        {
            var sectionViewHolder = OnCreateSectionViewHolder(parent);
            // Color and icon depend only on the specialty and options, so they are set once per
            // created holder instead of on every bind.
            var сolor = Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(_model.Specialty.Id));
            // A SectionIcon of 0 falls back to the default map icon.
            var icon = ContextCompat.GetDrawable(parent.Context, _options.SectionIcon != 0 ? _options.SectionIcon : Resource.Drawable.ic_maps);
            sectionViewHolder.Icon.SetImageDrawable(icon);
            sectionViewHolder.Icon.SetColorFilter(сolor);
            return sectionViewHolder;
        }

        private MapChapterViewHolder CreateChapterViewHolder(ViewGroup parent)
        {
            return OnCreateChapterViewHolder(parent);
        }

        private MapItemViewHolder CreateItemViewHolder(ViewGroup parent)
        {
            return OnCreateItemViewHolder(parent);
        }

        protected virtual MapSectionViewHolder OnCreateSectionViewHolder(ViewGroup parent)
        {
            return MapSectionViewHolder.Create(parent);
        }

        protected virtual MapChapterViewHolder OnCreateChapterViewHolder(ViewGroup parent)
        {
            return MapChapterViewHolder.Create(
                parent,
                _model.MedicalKnowlege,
                _model.PatientCare);
        }

        protected virtual MapItemViewHolder OnCreateItemViewHolder(ViewGroup parent)
        {
            return MapItemViewHolder.Create(
                parent,
                _model.MedicalKnowlege,
                _model.PatientCare);
        }

        private void OnBindSectionHolder(Node node, MapSectionViewHolder holder)
        {
            var section = node.GetData<Section>();
            holder.Title.Text = section.Title;
        }

        private void OnBindChapterViewHolder(Node node, MapChapterViewHolder holder)
        {
            Chapter chapter = node.GetData<Chapter>();
            holder.Title.Text = chapter.Title;
            // Applied on every bind because a recycled holder may still show another chapter's
            // state.
            holder.SetExpanded(chapter.Expanded, false);
            // Both MedicalKnowledge views share the chapter's value, as do both PatientCare views;
            // the holder itself is also bound to the chapter.
            holder.Bindings.Add(
                holder.MedicalKnowledge.Bind(chapter.MedicalKnowledge),
                holder.MedicalKnowledgePreview.Bind(chapter.MedicalKnowledge),
                holder.PatientCare.Bind(chapter.PatientCare),
                holder.PatientCarePreview.Bind(chapter.PatientCare),
                holder.Bind(chapter)
            );
        }

        private void OnBindItemViewHolder(Node node, MapItemViewHolder holder)
        {
            Item item = node.GetData<Item>();
            holder.Title.Text = item.Title;
            // The same view pairs as a chapter, but the holder is not bound to the item itself.
            holder.Bindings.Add(
                holder.MedicalKnowledge.Bind(item.MedicalKnowledge),
                holder.MedicalKnowledgePreview.Bind(item.MedicalKnowledge),
                holder.PatientCare.Bind(item.PatientCare),
                holder.PatientCarePreview.Bind(item.PatientCare)
            );
        }

        public class Options
        {
            /// <summary>
            /// Drawable resource id for section icons; 0 means Resource.Drawable.ic_maps.
            /// </summary>
            public int SectionIcon { get; set; }
        }
    }
}
