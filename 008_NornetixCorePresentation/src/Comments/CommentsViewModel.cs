/*
 * Backs a comments list for one content target. A paged collection fetches comments for Target in
 * chunks through the comments service, and Post puts a new comment at the top before the server
 * confirms it. Target must be set through Initialize or SetTarget before loads return anything,
 * because the fetch callback yields an empty result while Target is null. Loading, refresh, totals
 * and end-of-list events all go to the one collection built in the constructor. Commands send
 * attachment files to the document opener and videos and articles to navigation.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using CommentAttachment = Nornetix.Core.Data.Comments.CommentAttachment;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.Comments
{
    public class CommentsViewModel : ViewModel, ITrackable
    {
        private readonly ICommentsService _service;
        private readonly IAlertPresenter _alerts;

        private InfiniteCollectionEx<Comment> _collection;
        private readonly IRemoteDocuments _documents;
        private readonly INavigationService _navigation;

        public ICommand ShowDocument { get; }
        public ICommand ShowVideo { get; }
        public ICommand ShowArticle { get; }

        public List<VideoContent> CommentVideos { get; set; }
        public int ChunkSize { get; private set; } = 10;

        public CommentsViewModel(ICommentsService service, IAlertPresenter alerts, IRemoteDocuments documents,
            INavigationService navigation)
        {
            _navigation = navigation;
            _service = service;
            _alerts = alerts;
            _documents = documents;

            // The fetch lambda reads Target on each call rather than capturing it, so a target set
            // after construction is used by later loads. The chunk size passed is the value
            // ChunkSize holds at this point, 10.
            _collection = InfiniteCollection.HintedEx(
                (o, ct) => !(Target is null) ?
                    _service.GetComments(Target, o, ct) :
                    Task.FromResult(TakeResult.Empty<Comment>()),
                ChunkSize, true);

            ShowDocument = new RelayCommand<RemoteFile>(OpenRemoteFile);
            ShowVideo = new RelayCommand<ObjectLink>(ExecuteShowVideo);
            ShowArticle = new RelayCommand<ArticleListItem>(ExecuteShowArticle);
        }

        /// <summary>
        /// Sets Target without resetting the collection, unlike SetTarget, so comments already
        /// loaded stay in place.
        /// </summary>
        internal void Initialize(ContentLink target, int chunkSize)
        {
            Target = target;
            ChunkSize = chunkSize;
        }

        internal void SetTarget(ContentLink target)
        {
            Target = target;
            // Reset discards comments loaded for the previous target, so the next load fetches for
            // the new one.
            _collection.Reset();
        }

        private InfiniteCollectionEx<Comment> Collection
        {
            get
            {
                if (_collection == null)
                {
                    throw new InvalidOperationException("");
                }

                return _collection;
            }
        }

        /// <summary>
        /// Evaluated against the current user's permissions each time it is read, not cached.
        /// </summary>
        public bool IsReadOnly => !UserHasPermission(UserPermission.PostComments);

        public ContentLink Target { get; private set; }

        public IValueContainer<int?> Total => Collection.Total;
        public void SetTotal(int? total) => Collection.SetTotal(total);

        public IDynamicCollection<Comment> Comments => Collection.Items;

        public IAsyncOperation LoadMore => Collection.LoadMore;
        public IAsyncOperation Refresh => Collection.Refresh;

        /// <summary>
        /// Handlers are attached straight to the collection's event rather than stored on this view
        /// model.
        /// </summary>
        public event EventHandler EndReached
        {
            add => Collection.EndReached += value;
            remove => Collection.EndReached -= value;
        }

        public async Task Post(string text, List<CommentAttachment> commentAttachment = null)
        {
            // Without the post-comments permission the user gets a message, and nothing is sent or
            // inserted.
            if (IsReadOnly)
            {
                _alerts.ShowMessage("You have no permissions to post comments.", null);
                return;
            }

            // Preview builds a local comment to show at once. The request starts right after,
            // before the preview enters the list.
            var comment = _service.Preview(Target, text, commentAttachment);

            var task = _service.Post(Target, text, commentAttachment);

            comment.Posting();
            // Index 0 shows the pending comment at the top of the list while the request runs.
            Collection.Items.Insert(0, comment);

            Comment result;
            try
            {
                result = await task;
            }
            catch (Exception e)
            {
                // On failure the preview is taken out again and the error goes to the shared
                // handler. Total is left unchanged.
                Collection.Items.Remove(comment);

                ExceptionHandler.Handle(e);
                return;
            }

            // The server's comment takes the preview's slot, so it keeps its position.
            Replace(comment, result);

            // A null total counts as 0, so null becomes 1 and 5 becomes 6.
            Collection.SetTotal((Collection.Total.Value ?? 0) + 1);
        }

        public void TriggerLoadingIfNeeded() => Collection.TriggerLoadingIfNeeded();
        public void StopLoading() => Collection.StopLoading();

        public InfiniteCollectionEx<Comment> AsInfiniteCollection()
        {
            return Collection;
        }

        private void Replace(Comment comment, Comment replacement)
        {
            // If the preview was removed meanwhile, for example by a refresh, IndexOf gives -1 and
            // the server's comment is not added.
            var indexOf = Collection.Items.IndexOf(comment);
            if (indexOf != -1)
            {
                ((IList<Comment>)Collection.Items)[indexOf] = replacement;
            }
        }

        public Screen GetScreenInfo()
        {
            return ScreenBuilder.Comments(Target);
        }

        private void OpenRemoteFile(RemoteFile remoteFile)
        {
            // ObserveOn moves both the Open call and the error callback onto the UI scheduler.
            // Failures while preparing the file go to the shared exception handler.
            _documents.Prepare(remoteFile)
                .ObserveOn(Schedulers.UI)
                .Subscribe(doc => doc.Open(), ex =>
                {
                    ExceptionHandler.Handle(ex);
                });
        }
        
        private void ExecuteShowVideo(ObjectLink objectLink)
        {
            _navigation.ShowVideo(objectLink);
        }
        
        private void ExecuteShowArticle(ArticleListItem srticleListItem)
        {
            _navigation.ShowArticle(srticleListItem);
        }
    }
}
