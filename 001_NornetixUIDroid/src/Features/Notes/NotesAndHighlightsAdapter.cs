/*
 * Binds the view model's NotesAndHighlights items into NotesAndHighlightsViewHolder rows of a
 * RecyclerView and draws inset dividers between them. Each holder is built with the same view
 * model, and each bind hands it the item and the current update action. A single divider
 * decoration is created on first attach, added on every attach and removed on detach.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.NotesAndHighlights;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Notes;
using Nornetix.Core.Data;

namespace Nornetix.UI.Droid.Features.Notes
{
    public class NotesAndHighlightsAdapter : InfiniteCollectionAdapter<NoteItem>
    {
        readonly NotesAndHighlightsViewModel viewModel;

        Action<NoteContainer> updateNoteAction;
        /// <summary>
        /// Set-only, and read only during binding, so a new value reaches only the holders bound
        /// after it is set.
        /// </summary>
        public Action<NoteContainer> UpdateNoteAction { set => updateNoteAction = value; }

        InsetDividerItemDecorator decoration;

        public NotesAndHighlightsAdapter(NotesAndHighlightsViewModel viewModel) :
            base(viewModel.NotesAndHighlights)
        {
            this.viewModel = viewModel;
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            // The decoration is built lazily because it needs the RecyclerView's Context, and it
            // is reused on later attaches.
            if (decoration == null)
            {
                var context = recyclerView.Context;

                decoration = new InsetDividerItemDecorator(context);
                decoration.SetDrawable(DrawableFactory.DefaultListDivider(context));
                decoration.SetInsetsProvider(new ViewHolderInsetsProvider(0));
            }
            recyclerView.AddItemDecoration(decoration);
            base.OnAttachedToRecyclerView(recyclerView);
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            // Removing the decoration here keeps the divider from staying on the RecyclerView
            // after this adapter leaves it.
            recyclerView.RemoveItemDecoration(decoration);
        }

        protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var noteHolder = (NotesAndHighlightsViewHolder)holder;
            // The adapter position is turned into a collection index through the base class before
            // Collection.Items is indexed.
            var index = ItemIndexForPosition(position);
            NoteItem item = Collection.Items[index];
            noteHolder.UpdateData(item);

            noteHolder.UpdateNoteAction = updateNoteAction;
        }

        protected override RecyclerView.ViewHolder OnCreateItemViewHolder (
            ViewGroup parent, int viewType)
        {
            return NotesAndHighlightsViewHolder.Create(parent, viewModel);
        }
    }
}
