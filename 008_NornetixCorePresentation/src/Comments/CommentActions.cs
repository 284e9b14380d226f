/*
 * Routes clicks on comment content to navigation or to opening a document. Most targets are
 * exposed three ways: as an ICommand for bindings, as an Action property and as an On...Click
 * method. These all funnel into one executor per target, so behavior changes belong in the
 * executor. Articles and videos go to INavigationService show methods and cases are pushed as a
 * CaseViewModel. Files are prepared through IRemoteDocuments and opened asynchronously, and links
 * go to App.OpenUrl.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Input;
using Microsoft.Toolkit.Mvvm.Input;
using System.IO;
using Nornetix.Core.Presentation.Videos;
using Nornetix.Core.DataContracts;

namespace Nornetix.Core.Presentation.Comments
{
    public class CommentActions
    {
        private readonly INavigationService navigation;
        private readonly IRemoteDocuments documents;

        public CommentActions(
            INavigationService navigation,
            IRemoteDocuments documents)
        {
            this.navigation = navigation;
            this.documents = documents;

            ShowDocument = new RelayCommand<RemoteFile>(OpenRemoteFile);
            ShowVideo = new RelayCommand<ObjectLink>(ExecuteShowVideo);
            ShowArticle = new RelayCommand<ArticleListItem>(ExecuteShowArticle);
            ShowCase = new RelayCommand<CaseBrief>(ExecuteShowCase);
        }

        public ICommand ShowCase { get; }

        public ICommand ShowDocument { get; }

        public ICommand ShowVideo { get; }

        public ICommand ShowArticle { get; }

        public Action<ArticleListItem> ViewArticleAttachment => ExecuteShowArticle;

        public Action<ObjectLink> ViewVideoAttachment => ExecuteShowVideo;

        public Action<RemoteFile> ViewImageAttachment => OpenRemoteFile;

        public Action<CaseBrief> ViewCaseAttachment => ExecuteShowCase;

        public Action<string> ViewLink => OnLinkClick;

        public void OnArticleClick(ArticleListItem article)
        {
            ExecuteShowArticle(article);
        }

        public void OnVideoClick(VideoBrief video)
        {
            // The brief is reduced to an ObjectLink with GetLink so it can share ExecuteShowVideo
            // with the ObjectLink-based command and delegate.
            ExecuteShowVideo(video.GetLink());
        }

        public void OnCaseClick(CaseBrief caseBrief)
        {
            ExecuteShowCase(caseBrief);
        }

        public void OnImageClick(CommentAttachment image)
        {
            // The attachment becomes a RemoteFile. Id is the attachment id as text, and Filename
            // is the last path segment of the URL, so ".../files/scan.png" gives "scan.png". Url
            // is parsed with new Uri, which throws for a relative or malformed address before any
            // opening starts.
            var file = new RemoteFile()
            {
                Id = image.AttachmentId.ToString(),
                Filename = Path.GetFileName(image.AttachmentUrl),
                Type = "",
                Url = new Uri(image.AttachmentUrl)
            };

            OpenRemoteFile(file);
        }

        public void OnLinkClick(string url)
        {
            App.OpenUrl(url);
        }

        private void OpenRemoteFile(RemoteFile remoteFile)
        {
            // Prepare yields an observable description. Opening waits for it, runs on
            // App.Schedulers.UI, and any error is passed to ExceptionHandler.Handle instead of
            // escaping the subscription.
            var description = documents.Prepare(remoteFile);

            description.ObserveOn(App.Schedulers.UI).Subscribe(doc => doc.Open(), ex => ExceptionHandler.Handle(ex, true));
        }

        private void ExecuteShowVideo(ObjectLink objectLink)
        {
            navigation.ShowVideo(objectLink);
        }

        private void ExecuteShowArticle(ArticleListItem srticleListItem)
        {
            navigation.ShowArticle(srticleListItem);
        }

        private void ExecuteShowCase(CaseBrief caseBrief)
        {
            navigation.Push<CaseViewModel>(new CaseViewModel.Parameters { Link = caseBrief.GetLink() });
        }
    }
}
