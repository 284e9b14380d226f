/*
 * Identifies a video attached to a draft message by message, comment and video ids. It can be
 * built from those ids or from the string that Serialize produces. GetAssociatedUri builds the
 * video's API address under the current tenant.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.CrossCutting;
using System;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class MessageVideoResourceReference : IResourceReference
{
        readonly string messageId;
        readonly string commentId;
        readonly string videoId;

        readonly ITenantProvider tenantProvider;

        public MessageVideoResourceReference(string messageId, string commentId, string videoId, ITenantProvider tenantProvider = null)
        {
                this.messageId = messageId;
                this.commentId = commentId;
                this.videoId = videoId;
                // The optional provider is passed through SelfOrResolve.
                this.tenantProvider = tenantProvider.SelfOrResolve<ITenantProvider>();
        }

        public MessageVideoResourceReference(string serializedValue, ITenantProvider tenantProvider = null)
        {
                this.tenantProvider = tenantProvider.SelfOrResolve<ITenantProvider>();
                // The string must split on "_" into at least three parts. For example, "m1_c2_v3"
                // gives m1, c2 and v3. Fewer parts throw IndexOutOfRangeException, and extra parts
                // are ignored.
                var references = serializedValue.Split("_");
                messageId = references[0];
                commentId = references[1];
                videoId = references[2];
        }

        /// <summary>
        /// Same address as the image reference, but ending in videos/{videoId}.
        /// </summary>
        public Uri GetAssociatedUri() =>
                new($"{AppConfig.BaseUrl}{this.tenantProvider.SelfOrResolve().Current.Id}/api/messagingsystem/messages/draft/{messageId}/attachments/{commentId}/videos/{videoId}");


        /// <summary>
        /// Matches the parsing constructor only when no id itself contains "_".
        /// </summary>
        public string Serialize() => messageId + "_" + commentId + "_" + videoId;
}
