/*
 * Modal dialog that sends one message, built from its subject and body, to every user id supplied
 * through Initialize. The Send button is enabled only while both fields pass their validation
 * rules. Pressing it runs SendToRecipients, which locks input and then, for each recipient in
 * turn, prepares the message and publishes it. A failure in either step re-enables input and
 * rethrows, so later recipients are skipped and the exception reaches the FailSafe wrapper. Once
 * every recipient succeeds, the fields are cleared and the sent label is shown.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class SendMessageDialogViewModel : ReactiveViewModel, IHasInitializer<SendMessageDialogViewModel.Parameters>, ITitleProvider, ILoadable, IModalViewModel
{
    /// <summary>
    /// True only from DisableInput to EnableInput, i.e. while a send is running; exposed through
    /// IsBusy.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new(false);
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public class Parameters
    {
        public int[] UserIds { get; set; }
    }

    public IEnumerable<int> Recipients { get; private set; } = new List<int>();

    public SendMessageDialogViewModel(ITenantProvider tenant, IApiService api)
    {
        // The same ExecuteWhenEnabled instance is the button's execution and its enability, and it
        // also drives the "SENDING..." text. The As(out ...) call captures it for those other
        // roles.
        IExecution execution = new ExecuteWhenEnabled(async ct => await IAsyncMethod.Create(SendToRecipients)
                .HandleUnauthorized(true)
                .FailSafe()
                .InvokeAsync(ct))
            .As(out ExecuteWhenEnabled executeWhenEnabled);
        IEnability enability = executeWhenEnabled;
        IVisibility visibility = new AlwaysVisible();
        IText text = new TextDependingOnExecutionState(
            "Send Message".ToUpper(),
            "Sending...".ToUpper(),
            executeWhenEnabled,
            Subscriptions);
        Send = new TextButtonViewModelV2(text, enability, visibility, execution);

        // On each emission from either field's invalid flag, both rule sets are re-run against the
        // current values. This way the button reflects the two fields together rather than just
        // the one that changed.
        Subject.IsInvalid.TogetherWith(Body.IsInvalid).Subscribe(_ =>
        {
            bool subjectInvalid = !Subject.ValidationRules.IsValid(Subject.CurrentValue);
            bool bodyInvalid = !Body.ValidationRules.IsValid(Body.CurrentValue);
            if (subjectInvalid || bodyInvalid)
            {
                Send.Enability.IsEnabled = false;
            }
            else
            {
                Send.Enability.IsEnabled = true;
            }
        }).InScopeOf(Subscriptions);
        // Both fields start empty, so Send starts disabled here rather than waiting for the first
        // validation emission.
        Send.Enability.IsEnabled = false;
        MessageSent.Visibility.IsVisible = false;

        async Task SendToRecipients(CancellationToken ct)
        {
            DisableInput();
            foreach (var recipient in Recipients)
            {
                // Declared outside the try so the prepared result can be handed to the publish
                // step.
                MessageAttachmentsToken messageAttachments;
                try
                {
                    // Each step uses HandleUnauthorized(false), whereas the whole send is wrapped
                    // with HandleUnauthorized(true), so unauthorized handling is left to the outer
                    // wrapper.
                    await new PrepareNewMessage(new NewMessageFromSendMessageDialog(this, recipient), tenant, api)
                        .As(out var prepareNewMessage)
                        .HandleUnauthorized(false)
                        .InvokeAsync(ct);
                    messageAttachments = prepareNewMessage.Result;
                }
                catch (Exception ex)
                {
                    logger.Debug($"Error appears during preparation. {ex}");
                    EnableInput();
                    throw;
                }

                try
                {
                    await new PublishNewMessage(tenant, api, messageAttachments)
                        .HandleUnauthorized(false)
                        .InvokeAsync(ct);
                }
                catch (Exception ex)
                {
                    logger.Debug($"Error appears during publishing. {ex}");
                    EnableInput();
                    throw;
                }
            }

            EnableInput();
            // The fields are emptied and their validation reset after input is re-enabled, ready
            // for a new message.
            Subject.Set(string.Empty);
            Body.Set(string.Empty);
            Subject.ResetValidation();
            Body.ResetValidation();
            // Only set to true in this class, so after the first successful send the label stays
            // visible for the dialog's lifetime.
            ShowMessageSent();
        }

        void DisableInput()
        {
            isBusy.OnNext(true);
            Send.Enability.IsEnabled = false;
            Subject.CurrentEnabled = false;
            Body.CurrentEnabled = false;
        }

        void EnableInput()
        {
            isBusy.OnNext(false);
            Send.Enability.IsEnabled = true;
            Subject.CurrentEnabled = true;
            Body.CurrentEnabled = true;
        }

        void ShowMessageSent()
        {
            MessageSent.Visibility.IsVisible = true;
        }
    }

    public void Initialize(Parameters parameters)
    {
        // Replaces the empty default list. With an empty array the send loop does nothing, so
        // pressing Send goes straight to clearing the fields and showing the sent label.
        Recipients = parameters.UserIds;
    }

    public void Initialize(object parameters)
    {
        // Untyped entry point that casts the argument to Parameters and delegates to the typed
        // overload.
        Initialize(parameters.CastTo<Parameters>());
    }

    public string Title => "Send Message";

    public EditTextFieldViewModel Subject { get; } = new(string.Empty)
    {
        Title = "Subject",
        ValidationRules =
        {
            new FieldIsRequiredRule()
        }
    };

    /// <summary>
    /// Body carries two rules and Subject one; the constructor's enablement check evaluates both
    /// sets.
    /// </summary>
    public EditTextFieldViewModel Body { get; } = new(string.Empty)
    {
        Title = "Message",
        ValidationRules =
        {
            new FieldIsRequiredRule(),
            new FieldLengthShouldBeAtLeast(2)
        }
    };

    public ITextButtonViewModelV2 Send { get; }

    public IObservable<bool> IsBusy => isBusy;

    public ILabelViewModelV2 MessageSent { get; } = new LabelViewModelV2("Message is sent");

    public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }
}
