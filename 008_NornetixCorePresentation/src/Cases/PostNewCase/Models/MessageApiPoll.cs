/*
 * Wraps a poll that is attached to a message so that voting is the only action it supports. Submit
 * finds the option the current user chose, sends that vote through the messaging API for the
 * current tenant, and then replaces Data with the poll the API returns. Save and Delete throw
 * NotSupportedException, and Fetch completes without doing anything. Data must be assigned before
 * Submit is called.
 */
using System;
using System.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;
    public class MessageApiPoll : IApiPoll
    {
        public MessageApiPoll(int originMessageId, int messageId,
            IApiService? api, ITenantProvider tenantProvider)
        {
            this.originMessageId = originMessageId;
            this.messageId = messageId;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public Poll Data { get; set; } = null!;

        public IAsyncMethod Save() =>
            throw new NotSupportedException(
                "Save individual poll attached to messages is not supported.");

        public IAsyncMethod Delete() =>
            throw new NotSupportedException(
                "Delete individual poll attached to messages is not supported.");

        public IAsyncMethod Submit() =>
            IAsyncMethod.Create(async ct =>
                {
                    // First throws if no option is marked as the user's choice, and Id!.Value
                    // throws if the chosen option has no id.
                    var optionId = Data.Options.First(x => x.IsCurrentUserChoise).Id!.Value;
                    // The api field is read only here, so a null api passed to the constructor
                    // surfaces only when a vote runs.
                    var data = await api!.Messages.VoteAsync(
                        tenantProvider.Current.Id, originMessageId, messageId, Data.Id!.Value,
                        optionId, ct);
                    // The returned poll replaces the local one, so updated results are picked up
                    // from the server.
                    Data = data;
                })
                .Log($"Vote for poll id {Data.Id} in message id {messageId}.");

        public IAsyncMethod Fetch() => IAsyncMethod.Create();

        private readonly int originMessageId;
        private readonly int messageId;
        private readonly IApiService? api;
        private readonly ITenantProvider tenantProvider;
    }
}
