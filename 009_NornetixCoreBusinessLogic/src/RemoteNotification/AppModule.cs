/*
 * Sends the device's push-notification token to the server while a user is signed in. Init has to
 * run first: it creates the token transmitter, subscribes to device token changes and listens for
 * user changes on the session. When the user changes, the device registers for remote
 * notifications or unregisters from them. Each new token goes through the transmitter, which
 * cancels any earlier send and retries a failed one every minute. The two static classes hold
 * payload key names and notification type strings.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Http;
using Nornetix.CrossCutting.Extensions;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.RemoteNotification
{
    public class AppModule : IAppModule
    {
        private IDevice device;
        private IApiService api;
        private TokenTransmitter transmitter;

        public AppModule(IDevice device, IApiService api)
        {
            this.device = device;
            this.api = api;
        }

        /// <summary>
        /// Call this before any token arrives, because OnDeviceTokenChange uses the transmitter and
        /// the transmitter is null until this line runs.
        /// </summary>
        public void Init()
        {
            transmitter = new TokenTransmitter(this.api, App.Info);
            // When device needs to know that user logged in it can move this code to UserService

            device.Token.Subscribe(OnDeviceTokenChange);
            App.Session.UserChanged += Session_UserChanged;
        }

        /// <summary>
        /// A token that arrives while the session is not authenticated is dropped. The session's
        /// Token is passed as the cancellation token, so the send stops when that token is
        /// cancelled.
        /// </summary>
        private void OnDeviceTokenChange(string token)
        {
            if (App.Session.IsAuthenticated)
            {
                transmitter.SetToken(token, App.Session.Token);
            }
        }

        /// <summary>
        /// A null user sends the device down the unregister branch. Any non-null user registers it
        /// again.
        /// </summary>
        private void Session_UserChanged(object sender, EventArgs e)
        {
            if (App.Session.User != null)
            {
                device.RegisterForRemoteNotifications();
            }
            else
            {
                device.UnregisterForRemoteNotifications();
            }
        }

        /// <summary>
        /// Sends device registrations in the background and keeps only the latest request alive:
        /// each SetToken call cancels the send started by the one before it.
        /// </summary>
        private class TokenTransmitter
        {
            private readonly IApiService api;
            private readonly Nornetix.Core.Infrastructure.ApplicationInfo.AppInfo info;

            /// <summary>
            /// The lock makes swapping the cancellation source atomic. With it, two concurrent
            /// SetToken calls cannot both cancel the same old source and leave one running.
            /// </summary>
            private readonly object sync = new object();
            private CancellationTokenSource cts;

            public TokenTransmitter(IApiService api, Nornetix.Core.Infrastructure.ApplicationInfo.AppInfo info)
            {
                this.api = api;
                this.info = info;
            }

            /// <summary>
            /// Register device by token.
            /// </summary>
            /// <param name="ct">Proxies cancellation token to the last token operation. 
            /// This guarantee that nothing is running in out of context of the endpoint call.
            /// This also help to detect whether endpoint call was aborted because of HttpClient timeout exception.
            /// </param>
            public void SetToken(string token, CancellationToken ct)
            {
                CancellationTokenSource inner;
                lock (this.sync)
                {
                    this.cts?.Cancel();
                    this.cts = new CancellationTokenSource();
                    inner = this.cts;
                }

                // The registration is built on the calling thread, before the background task
                // starts, from the token and the app info.
                var device = this.GetDevice(token);
                // The task is started fire-and-forget. If ct is already cancelled when Task.Run is
                // called, the delegate never runs.
                _ = Task.Run(async () =>
                {
                    // The linked source fires when either the session's token or a newer SetToken
                    // call cancels, and either one stops the retry loop.
                    using var combined = CancellationTokenSource.CreateLinkedTokenSource(ct, inner.Token);
                    await this.Register(device, combined.Token).ConfigureAwait(false);
                }, ct);
            }

            /// <summary>
            /// The first attempt runs at once and each later attempt waits one minute first. The
            /// loop ends on success, on an AuthenticationException, or on cancellation.
            /// </summary>
            private async Task Register(DeviceRegistration device, CancellationToken ct)
            {
                var attempt = 0;
                while (!ct.IsCancellationRequested)
                {
                    try
                    {
                        if (attempt > 0)
                        {
                            // Cancellation during the wait throws, the general catch absorbs it,
                            // and the loop condition then exits.
                            await Task.Delay(TimeSpan.FromMinutes(1), ct).ConfigureAwait(false);
                        }

                        await api.Devices.Register(device, ct).ConfigureAwait(false);
                        break;
                    }
                    catch (Nornetix.Core.Infrastructure.Exceptions.AuthenticationException)
                    {
                        // User is not logged in, nothing to do
                        Console.WriteLine("Unable to register device. There is no authenticated user.");
                        break;
                    }
                    catch (Exception e)
                    {
                        // Once cancellation has been requested the failure is not counted. The
                        // while condition then ends the loop without another try.
                        if (!ct.IsCancellationRequested)
                        {
                            Console.WriteLine($"Unable to register device. Schedule retry due to: '{e.Message}'.");
                            attempt++;
                        }
                    }
                }
            }

            /// <summary>
            /// The platform and version come from the app info given at construction. Only the
            /// token changes between calls.
            /// </summary>
            private DeviceRegistration GetDevice(string token) =>
                new DeviceRegistration
                {
                    DeviceToken = token,
                    Platform = this.info.Platform,
                    AppVersion = this.info.Version
                };
        }
    }

    /// <summary>
    /// Key names for fields read from notification payloads. The first two hold "google.message_id"
    /// and "aps".
    /// </summary>
    public static class NotificationKeys
    {
        public static string FCMIdentificator { get; } = "google.message_id";
        public static string ApnsIdentificator { get; } = "aps";
        public static string Type { get; } = "Type";
        public static string EvaluationId { get; } = "EvaluationId";
        public static string NotificationTitle { get; } = "NotificationTitle";
        public static string NotificationBody { get; } = "NotificationBody";
        public static string ProcedureSkillActionHistoryId { get; } = "ProcedureSkillActionHistoryId";
        public static string NotificationGUID { get; } = "NotificationGUID";
        public static string StudyPlanId { get; } = "StudyPlanId";
        public static string StudyPlanTitle { get; } = "StudyPlanTitle";
        public static string PassGroupId { get; } = "PassGroupId";
        public static string DayIndex { get; } = "DayIndex";
        public static string MessageId { get; } = "MessageId";
        public static string MessageCreationDate { get; } = "MessageCreationDate";
        public static string EventId { get; } = "EventId";
        public static string VoteId { get; } = "VoteId";
        public static string CaseGuid { get; } = "CaseGuid";
    }

    public static class NotificationTypes
    {
        public const string PassEvalNotifications = "Pass.Eval.Notifications";
        public const string MessagingSystemNotifications = "Messaging.System.Notifications";
        public const string EventPublishVoteNotifications = "Event.Publish.Vote.Notifications";
        public const string EventAnnouncementNotifications = "Event.Announcement.Notifications";
        public const string SkillEnteredMilestoneSkillEvaluation = "Skill.Entered.Milestone.Skill.Evaluation";
        public const string ResidentsEnteredMilestoneSkillEvaluation = "Residents.Entered.Milestone.Skill.Evaluation";
        public const string LevelCompletedFacultyMilestoneSkillEvaluation = "Level.Completed.Faculty.Milestone.Skill.Evaluation";
        public const string SkillDeclinedMilestoneSkillEvaluation = "Skill.Declined.Milestone.Skill.Evaluation";
        public const string LevelCompletedResidentMilestoneSkillEvaluation = "Level.Completed.Resident.Milestone.Skill.Evaluation";
        public const string StudyPlanDailyNotifications = "StudyPlan.Daily.Notifications";
        public const string CasePollNotifications = "Case.Vote.Notifications";

        /// <summary>
        /// FullList holds three of the eleven type constants declared above.
        /// </summary>
        public static List<string> FullList { get; } = new List<string>
        {
            PassEvalNotifications,
            SkillEnteredMilestoneSkillEvaluation,
            StudyPlanDailyNotifications
        };
    }
}
