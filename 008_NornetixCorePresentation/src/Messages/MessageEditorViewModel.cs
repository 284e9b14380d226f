using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Messages.Service.Interface;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using static Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply.SendMessageWithAttachmentsExtensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages
{
    /// <summary>
    /// Compose screen: a recipient picked from a paged user search, a subject, a body and
    /// attachments. Send stays disabled until all three fields are valid.
    /// </summary>
    public class MessageEditorViewModel : ReactiveViewModel, IScreen, ITrackable, IHasInitializer<MessageEditorViewModel.Params>,
        IAttachmentsInputViewModel, ITitleProvider
    {
        public class Params
        {
            public UserInfo ToUserInfo { get; set; }
        }

        private readonly IMessagingSystemService messagingSystemService;
        /// <summary>
        /// Pages through recipients matching the current query; it is created first in the
        /// constructor because LoadUsers reads query when paging.
        /// </summary>
        private readonly InfiniteCollectionEx<UserInfo> receivers;

        private string query;
        private readonly ISendMessageOperation send;
        private bool isBusy;

        public MessageEditorViewModel(
            INavigationService navigationService,
            IMessagingSystemService messagingSystemService,
            IAlertPresenter alerts,
            ISearchService searchService,
            IEvidenceService evidenceService,
            ITenantProvider tenantProvider,
            IApiService api,
            IFileUploadService fileUploadService,
            IMainThread mainThread)
        {
            // LoadUsers reads the query field when each page is requested, so Search must set
            // query before it triggers LoadMore.
            receivers = InfiniteCollection.PagedEx<UserInfo>(LoadUsers);
            this.messagingSystemService = messagingSystemService;
            // The send operation gets this view model, so it reads the recipient, fields and
            // attachments at the moment of sending, not at construction.
            this.send = new SendNewMessageWithAttachments(this, tenantProvider, api, fileUploadService);

            Recipient = new FieldViewModel<UserInfo>
            {
                ValidationRules =
                {
                    new FieldIsRequiredRule()
                }
            };

            Subject = new EditTextFieldViewModel
            {
                Title = "Type subject...",
                ValidationRules =
                {
                    new FieldIsRequiredRule()
                }
            };

            Body = new EditTextFieldViewModel()
            {
                Title = "Type message...",
                ValidationRules =
                {
                    new FieldIsRequiredRule(),
                    new FieldLengthShouldBeAtLeast(2),
                }
            };

            this.Attachments = new AttachmentsEditorViewModel(
                navigationService,
                alerts,
                this.Subscriptions,
                searchService,
                evidenceService,
                mainThread);

            SendButton = new TextButtonViewModel("SEND", () =>
            {
                // Not awaited; retry and error reporting are left to the send operation itself.
                send.InvokeAndHandleRetryAsync(this, alerts, ObjectFactory.Instance.Get<ILogger>());
            });
            
            // The button is enabled only when subject, body and recipient are all valid at once;
            // any invalid field disables it.
            Subject.IsInvalid.TogetherWith(Body.IsInvalid, Recipient.IsInvalid)
               .Subscribe(x =>
               {
                   var (isInvalidSubject, isInvalidBody, isInvalidReceiver) = x;

                   if (isInvalidSubject || isInvalidBody || isInvalidReceiver)
                   {
                       SendButton.SetEnabled(false);
                   }
                   else
                   {
                       SendButton.SetEnabled(true);
                   }
               }).InScopeOf(Subscriptions);

            // Starts disabled so Send cannot be pressed before the first validation result
            // arrives.
            SendButton.SetEnabled(false);
        }

        public IAsyncOperation LoadMore => Receivers.LoadMore;

        public string Title => Localizer.Localize("MessageEditor");

        public bool IsBusy
        {
            get => isBusy;
            set => SetAndRaiseIfChanged(ref isBusy, value);
        }

        /// <summary>
        /// Throws instead of returning null, although the constructor always assigns receivers.
        /// </summary>
        public InfiniteCollectionEx<UserInfo> Receivers => receivers ?? throw new InvalidOperationException();

        public FieldViewModel<UserInfo> Recipient { get; }
        public EditTextFieldViewModel Subject { get; }
        public EditTextFieldViewModel Body { get; }
        public TextButtonViewModel SendButton { get; }
        public AttachmentsEditorViewModel Attachments { get; }

        public void StopSearch()
        {
            LoadMore.Cancel();
        }

        /// <summary>
        /// Cancels any page load in flight and clears results before switching the query, so pages
        /// from the old query are not mixed in.
        /// </summary>
        public async Task Search(string query)
        {
            StopSearch();
            Receivers.Reset();
            this.query = query;
            await LoadMore.ExecuteIfNotRunningAsync();
        }

        private Task<TakeResult<UserInfo>> LoadUsers(TakeOptions options, CancellationToken ct)
        {
            return messagingSystemService.GetReceiversAsync(query, options, ct);
        }

        /// <summary>
        /// A null ToUserInfo leaves the recipient empty, which keeps the required rule failing.
        /// </summary>
        public void Initialize(Params parameters)
        {
            Recipient.Set(parameters.ToUserInfo);
            // Set ignores a null, so the required rule is run here: with no recipient it fails and
            // SEND stays disabled, as the subject's and body's rules keep it.
            Recipient.ValidateManually();
        }

        /// <summary>
        /// A null argument is ignored; any other type than Params throws an invalid cast.
        /// </summary>
        public void Initialize(object parameters)
        {
            if (parameters != null)
            {
                Initialize((Params)parameters);
            }
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Infrastructure.Resources.Analytics.MessageReceiversSearch };
        }

        public void DiscardFailedAttachments()
        {
            Attachments.RemoveFailedAttachments();
        }

    }
}
