/*
 * Shows a single loader row for an infinite collection in a RecyclerView. While attached, it
 * registers a scroll listener built from the same collection. Between OnCreate and OnDestroy it
 * follows the collection's load-more state changes, and each change rebinds row 0 so the
 * LoaderViewHolder redraws that state.
 */
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Helpers;
using System;


using AndroidX.Lifecycle;
using Nornetix.UI.Droid.Framework.Lifecycle;
using Android.Views;

namespace Nornetix.UI.Droid.Helpers
{
	public class LoadingAdapter : RecyclerView.Adapter, ISimpleLifecycleObserver
	{
		IInfiniteCollectionEx collection;
		bool inline;

		public LoadingAdapter(IInfiniteCollectionEx collection, bool inline = false)
		{
			this.collection = collection;
			this.inline = inline;

			// Created once per adapter, so the same instance can be removed in
			// OnDetachedFromRecyclerView.
			scrollListener = new InfiniteCollectionScrollListener(this.collection);
		}

		readonly InfiniteCollectionScrollListener scrollListener;

		public override int ItemCount => 1;

		public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
		{
			recyclerView.AddOnScrollListener(scrollListener);
		}

		public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
		{
			recyclerView.RemoveOnScrollListener(scrollListener);
		}

		public override int GetItemViewType(int position) => -1;

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var loaderHolder = (LoaderViewHolder)holder;

			loaderHolder.ShowLoadingStateOf(this.collection);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			return LoaderViewHolder.Create(parent, this.inline);
		}

		void IDefaultLifecycleObserver.OnCreate(ILifecycleOwner owner)
		{
			// Refreshes before subscribing, so the row shows the current state even if no change
			// event follows.
			UpdateLoadingState();

			collection.LoadMore.StateChanged += OnLoadingStateChange;
		}
		void IDefaultLifecycleObserver.OnDestroy(ILifecycleOwner owner)
		{
			collection.LoadMore.StateChanged -= OnLoadingStateChange;
		}

		private void OnLoadingStateChange(object sender, EventArgs e)
		{
			UpdateLoadingState();
		}

		void UpdateLoadingState()
		{
			// The payload marks a partial update. With no payload overload here, the base adapter
			// routes it to OnBindViewHolder.
			NotifyItemChanged(0, "state");
		}
	}
}
