/*
 * Binds a poll that belongs to a comment to the remote API. Only Submit does real work: it takes
 * the option the current user chose, votes for it on the comment's poll in the current tenant, and
 * replaces Data with the poll the API returns. Save and Delete throw as soon as they are called,
 * not when a returned method runs. Fetch returns an empty method.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters
{
    using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;
    public class CommentApiPoll : IApiPoll
    {
        private readonly string commentId;
        
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        
        public CommentApiPoll(string commentId, IApiService api, ITenantProvider tenantProvider)
        {
            this.commentId = commentId;

            this.api = api;
            this.tenantProvider = tenantProvider;
        }
        
        public Poll Data { get; set; }

        public IAsyncMethod Save()
            => throw new NotSupportedException(
                "Save individual poll attached to comment is not supported."
            );

        public IAsyncMethod Delete()
            => throw new NotSupportedException(
                "Delete individual poll attached to comment is not supported."
            );

        public IAsyncMethod Submit()
        {
            return IAsyncMethod.Create(
                    async ct =>
                    {
                        // First throws InvalidOperationException when no option is marked as the
                        // user's choice, so a choice must be set before the method runs.
                        var optionId = Data.Options.First(x => x.IsCurrentUserChoise).Id;
                 
                        // Both the poll Id and the option Id are nullable, and .Value throws when
                        // either is missing. The poll must therefore already carry server ids.
                        var pollData = await api.Comments.VoteAsync(tenantProvider.Current.Id, commentId, Data.Id!.Value, optionId!.Value, ct);
             
                        // Overwriting Data with the response means later reads see the poll as the
                        // server returned it after the vote.
                        Data = pollData;
                    }
                )
                .Log($"Vote for poll id {Data.Id} in comment id {commentId}.");
        }

        public IAsyncMethod Fetch()
        {
            return IAsyncMethod.Create();
        }
    }
}
