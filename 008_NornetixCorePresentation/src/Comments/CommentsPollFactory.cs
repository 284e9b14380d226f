/*
 * Builds one PollDetailsViewModel for each poll attached to a comment. Each poll gets its own
 * CommentApiPoll bound to the comment id, API service and tenant provider. CommentsPostingPoll
 * wraps it into a PostingPoll filled from that poll's data. All created view models share the
 * caller's subscriptions collection and main-thread dispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Comments
{
    public class CommentsPollFactory : ICommentsPollFactory
    {
        private readonly IApiService api;
        private readonly ITenantProvider tenant;
        private readonly IMainThread mainThread;

        public CommentsPollFactory(IApiService api, ITenantProvider tenant, IMainThread mainThread)
        {
            this.api = api;
            this.tenant = tenant;
            this.mainThread = mainThread;
        }

        public List<PollDetailsViewModel> Create(string commentId, List<Data.Cases.PostNewCase.Poll> data, CompositeDisposable subscriptions)
        {
            // ToList runs the mapping once. The search service is therefore resolved from
            // ObjectFactory for each poll at creation time, and later enumeration of the result
            // creates no new view models.
            return data.SelfOrEmpty()
                .Select
                (
                    pollData => new PollDetailsViewModel
                    (
                        subscriptions,
                        CommentsPostingPoll.Create(new CommentApiPoll(commentId, api, tenant)).Make<PostingPoll>(y => y.ReadDataFrom(pollData)),
                        ObjectFactory.Instance.Get<ISearchService>(),
                        mainThread: mainThread
                    )
                )
                .ToList();
        }
    }
}
