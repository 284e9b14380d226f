/*
 * Shows a modal that asks the user whether to accept a proposed change of session length. When the
 * screen starts, Load fetches the pending adjustment once for the tenant captured at construction.
 * It then builds the explanation text and writes both minute values into the button titles. The
 * generated Keep and Adjust commands send the decision through Reply, which raises Busy while the
 * request runs and then closes the modal. A not-found response on either path means there is
 * nothing to decide, so the modal closes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Http;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Infrastructure.Exceptions;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions
{
    public partial class AdjustSessionLengthModal : ViewModel, IModalViewModel, IScreen, Analytics.ITrackable
    {
        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

        public string Title => "Adjust session length";

        private readonly IApiService api;
        private string tenant;

        public AdjustSessionLengthModal(IApiService api)
        {

            // The tenant id is read once here, and every request this modal makes uses it, even if
            // the current tenant changes later.
            this.tenant = BusinessLogic.Tenant.Current.Id;
            this.api = api;

            // Load only runs from OnStart, after the constructor has created both buttons, so the
            // title assignments inside it always have targets.
            Load = new AsyncOperation(async ct =>
            {
                if (Loaded)
                {
                    return;
                }

                try
                {
                    var adjustment = await this.api.LearningSessions
                        .GetConfigurationAdjustment(this.tenant, ct);

                    Message = GetMessage(adjustment);

                    KeepButton.Title = $"Keep {adjustment.CurrentSessionLength} min";
                    AdjustButton.Title = $"Adjust to {adjustment.ProposedSessionLength} min";
                }
                catch (NotFoundException)
                {
                    // A not-found response means no adjustment is pending. The close is deferred
                    // until the view is active.
                    WhenBecomeActive(() => ModalHandle?.Close(), false);
                }

                // Loaded is also set after a not-found response, so OnStart never loads again. Any
                // other exception leaves the operation before this line, so Loaded stays false and
                // the next OnStart retries.
                Loaded = true;
                OnPropertyChanged(nameof(Loaded));
            });

            // KeepCommand and AdjustCommand are generated by the toolkit's [ICommand] attribute
            // from the Keep and Adjust methods below.
            KeepButton = new Button
            {
                Title = "Keep",
                Command = this.KeepCommand
            };

            AdjustButton = new Button
            {
                Title = "Adjust",
                Command = this.AdjustCommand
            };
        }

        public IAsyncOperation Load { get; }

        public bool Loaded { get; private set; }

        private bool busy;
        public bool Busy
        {
            get => busy;
            private set => SetAndRaiseIfChanged(ref busy, value, nameof(Busy));
        }

        private string? message;
        public string? Message
        {
            get => message;
            private set => SetAndRaiseIfChanged(ref message, value, nameof(Message));
        }

        public Button KeepButton { get; }
        public Button AdjustButton { get; }

        public Screen GetScreenInfo()
        {
            return new Screen(Infrastructure.Resources.Analytics.SymeraAdjustSessionLength);
        }

        protected override void OnStart()
        {
            if (!Loaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        [ICommand]
        private async Task Adjust()
        {
            // With CancellationToken.None, the reply is not cancelled if the modal goes away while
            // the request is in flight.
            await Reply(() => api.LearningSessions
                .AcceptConfigurationAdjustment(tenant, CancellationToken.None));
        }

        [ICommand]
        private async Task Keep()
        {
            await Reply(() => api.LearningSessions
                .DeclineConfigurationAdjustment(tenant, CancellationToken.None));
        }

        private async Task Reply(Func<Task> action)
        {
            // Busy stays true for the whole request and is cleared in finally whatever the
            // outcome. Success and not-found both close the modal. Any other exception goes to
            // ExceptionHandler once the view is active, and the modal stays open.
            Busy = true;

            try
            {
                await action.Invoke();
                WhenBecomeActive(() => ModalHandle?.Close());
            }
            catch (NotFoundException)
            {
                WhenBecomeActive(() => ModalHandle?.Close());
            }
            catch (Exception e)
            {
                WhenBecomeActive(() => ExceptionHandler.Handle(e));
            }
            finally
            {
                Busy = false;
            }
        }

        private string GetMessage(ConfigurationAdjustment adjustment)
        {
            // For ScheduledReview, current 30 and proposed 20 gives the "ahead" text. Proposed 40,
            // or an equal 30, gives the "behind" text. Any other reason gets the generic
            // configuration text.
            return adjustment.Reason switch
            {
                ConfigurationAdjustmentReason.LearningGoalsUpdate => $@"We noticed you have adjusted your Learning Goals settings.

This results in your Symera AI session length change. In accordance to your settings we recommend you to update session length to {adjustment.ProposedSessionLength} minutes.",

                ConfigurationAdjustmentReason.ScheduledReview => adjustment.ProposedSessionLength < adjustment.CurrentSessionLength ? $@"You are ahead the schedule.

We might recommend to decrease session length to {adjustment.ProposedSessionLength} minutes to keep you on track." : $@"You are behind the schedule.

We recommend to increase session length to {adjustment.ProposedSessionLength} minutes to get back on track.",

                _ => $@"System configuration has been changed.

This results in your Symera AI session length change. In accordance to your settings we recommend you to update session length to {adjustment.ProposedSessionLength} minutes."
            };
        }

        /// <summary>
        /// The button's Title can only be set within the assembly and raises change notification
        /// when it changes. Command is fixed when the button is created.
        /// </summary>
        public class Button : ObservableObject
        {
            private string? title;
            public string? Title
            {
                get => title;
                internal set => SetAndRaiseIfChanged(ref title, value, nameof(Title));
            }

            public IRelayCommand Command { get; init; }
        }
    }
}
