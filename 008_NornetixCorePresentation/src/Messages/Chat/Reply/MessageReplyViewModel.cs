/*
 * Backs the reply composer, which holds an attachments editor, a message field and a Send button
 * whose enabled state follows the field's validity. Pressing Send hands this whole view model to
 * the send operation through InvokeAndHandleRetryAsync, along with the alert presenter and logger.
 * The operation and the clock are settable properties, so they can be swapped after construction.
 */
using System;
using System.Reactive.Disposables;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply
{
    public class MessageReplyViewModel : IAttachmentsInputViewModel, IInputWithAttachmentsViewModel
    {
        private readonly CrossCutting.Logging.ILogger logger = CrossCutting.ObjectFactory.Instance.Get<CrossCutting.Logging.ILogger>();

        /// <summary>
        /// Send and DiscardFailedAttachments both read this property at call time, so a replacement
        /// takes effect on the next press.
        /// </summary>
        public ISendMessageOperation SendMessageWithAttachments { get; set; } = new FailedSendMessageWithAttachments();
        public CrossCutting.Data.Primitives.IDateTime Now { get; set; } = new CrossCutting.Data.Primitives.UtcNow();
        
        public MessageReplyViewModel(INavigationService navigationService, IAlertPresenter alertPresenter, CompositeDisposable subscription, ISearchService searchService, IEvidenceService evidenceService, IMainThread mainThread)
        {
            Attachments = new AttachmentsEditorViewModel(navigationService, alertPresenter, subscription, searchService, evidenceService, mainThread);
            Message = new EditTextFieldViewModel(string.Empty)
            {
                Title = "Type message...",
                ValidationRules =
                {
                    new FieldIsRequiredRule(),
                    new FieldLengthShouldBeAtLeast(2)
                }
            };
            Send = new TextButtonViewModel("SEND", () => SendMessageWithAttachments.InvokeAndHandleRetryAsync(this, alertPresenter, logger));
            // Each IsInvalid value is inverted onto IsEnabled. The field is built with a required
            // rule and a length rule constructed with 2.
            Message.IsInvalid.Subscribe(invalid => Send.IsEnabled.OnNext(!invalid)).InScopeOf(subscription);
            // Forces Send off after the subscription is wired, so the button starts disabled until
            // the field next reports that it is valid.
            Send.IsEnabled.OnNext(false);
        }
        
        public AttachmentsEditorViewModel Attachments { get; }
        public int OriginalMessageId { get; set; }

        public FieldViewModel<string> Message { get; }
        public TextButtonViewModel Send { get; }

        public void DiscardFailedAttachments()
        {
            SendMessageWithAttachments.DiscardFailedOperation();
        }
    }
}
