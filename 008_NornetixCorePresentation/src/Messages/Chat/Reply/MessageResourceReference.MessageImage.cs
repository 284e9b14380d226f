/*
 * Identifies an image attached to a draft message by message, comment and image ids. It can be
 * built from those ids or from the string that Serialize produces. GetAssociatedUri builds the
 * image's API address under the current tenant.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.CrossCutting;
using System;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class MessageImageResourceReference : IResourceReference
{
        readonly string messageId;
        readonly string commentId;
        readonly string imageId;

        readonly ITenantProvider tenantProvider;

        public MessageImageResourceReference(string messageId, string commentId, string imageId, ITenantProvider tenantProvider = null)
        {
                this.messageId = messageId;
                this.commentId = commentId;
                this.imageId = imageId;
                // The optional provider is passed through SelfOrResolve.
                this.tenantProvider = tenantProvider.SelfOrResolve<ITenantProvider>();
        }

        public MessageImageResourceReference(string serializedValue, ITenantProvider tenantProvider = null)
        {
                this.tenantProvider = tenantProvider.SelfOrResolve<ITenantProvider>();
                // The string must split on "_" into at least three parts. For example, "m1_c2_i3"
                // gives m1, c2 and i3. Fewer parts throw IndexOutOfRangeException, and extra parts
                // are ignored.
                var references = serializedValue.Split("_");
                messageId = references[0];
                commentId = references[1];
                imageId = references[2];
        }

        /// <summary>
        /// Joins the base URL, the current tenant id and the draft attachment path, ending in
        /// images/{imageId}.
        /// </summary>
        public Uri GetAssociatedUri() =>
                new($"{AppConfig.BaseUrl}{this.tenantProvider.SelfOrResolve().Current.Id}/api/messagingsystem/messages/draft/{messageId}/attachments/{commentId}/images/{imageId}");


        /// <summary>
        /// Matches the parsing constructor only when no id itself contains "_".
        /// </summary>
        public string Serialize() => messageId + "_" + commentId + "_" + imageId;
}
