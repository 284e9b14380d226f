/*
 * Binds the view model's paged message collection to an Android list and asks the view model for
 * the next page when the user scrolls to the last row. Each row view keeps a MessageViewHolder in
 * its Tag, built once with the shared view model, context and subscription set, then reused to
 * show whichever message the row is recycled for.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Messages;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Features.Messages;

public class MessagesAdapter : InfiniteCollectionExAdapter<Message, InfiniteCollectionEx<Message>, MessageViewHolder>, AbsListView.IOnScrollListener
{
    #region private fields

    private readonly MessagesViewModel              _viewModel;
    /// <summary>
    /// Supplied by the caller and passed to every view holder; this adapter never disposes it.
    /// </summary>
    private readonly CompositeDisposable            subscriptions;
    private readonly Context                        _context;

    #endregion

    #region private properties

    private bool HasMoreItems
    {
        get => _viewModel.Messages.HasMore;
    }

    #endregion

    #region public properties

    public override int Count
    {
        get => base.Count;
    }

    #endregion

    #region public methods

    public MessagesAdapter(Context context, MessagesViewModel viewModel, CompositeDisposable subscriptions)

        : base(viewModel.Messages, Resource.Layout.item_message)
    {
        _viewModel      = viewModel;
        this.subscriptions = subscriptions;
        _context        = context;
    }

    #endregion

    #region overrden methods

    public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
    {
    }

    public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
    {
        // Compares against the adapter's Count rather than totalItemCount; with rows 10 to 14
        // visible of 15, 10 + 5 == 15 requests the next page.
        if (firstVisibleItem + visibleItemCount == Count && HasMoreItems && _viewModel.IsLoaded)
            LoadMoreItems();
    }

    #endregion

    #region private methods

    private void LoadMoreItems()
    {
        _viewModel.LoadMore.Execute();
    }

    protected override void ResetViewUI(View view, Message model)
    {
        MessageViewHolder viewHolder;

        // A recycled row already carries its holder, so it is only rebound to the new message.
        if (view.Tag is MessageViewHolder viewModelCast)
            viewHolder = viewModelCast;
        else
        {
            viewHolder = new MessageViewHolder(_viewModel, _context, subscriptions);
            viewHolder.Initialize(view);
            view.Tag = viewHolder;
        }

        viewHolder.UpdateData(model);
    }

    #endregion
}
