/*
 * Tracks network access from MAUI Connectivity and pushes changes through Changed. The state
 * starts as the value read at construction, and foreground polling feeds fresh readings through
 * ChangeTo.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting;
using Microsoft.Maui.Networking;

namespace Nornetix.Core.Presentation.Common.Network
{
	public class InternetConnectionMonitor : IInternetConnectionMonitor
	{
		private readonly Subject<NetworkAccess> state = new Subject<NetworkAccess>();
		private NetworkAccess currentState = Connectivity.NetworkAccess;

		public IObservable<NetworkAccess> Changed => state;

		public InternetConnectionMonitor(IApplicationLifecycle applicationState = null)
		{
			this.applicationState = applicationState.SelfOrResolve();
			// Each switch to Foreground starts a polling loop on a pool thread, reading
			// connectivity every MonitorInterval seconds; any other state change stops it.
			this.applicationState.Changed.Subscribe(currentApplicationState => {
				// Cancelling first means repeated Foreground events never leave two loops running.
				pollingCancellation?.Cancel();
				pollingCancellation = null;
				if (currentApplicationState == IApplicationLifecycle.State.Foreground) {
					var cancellation = new System.Threading.CancellationTokenSource();
					pollingCancellation = cancellation;
					var task = Nornetix.Core.Presentation.Common.Methods.AsyncMethodExtensions.InvokeAsync(IAsyncMethod.Create(async () => {
						await System.Threading.Tasks.Task.Run(() => {
							// WaitOne returns true once cancelled, ending the loop; a timeout
							// returns false and triggers a poll, so the first reading comes one
							// full interval after the switch.
							while (!cancellation.Token.WaitHandle.WaitOne(Convert.ToInt32(TimeSpan.FromSeconds(MonitorInterval).TotalMilliseconds))) {
								ChangeTo(Connectivity.NetworkAccess);
							}

						});
						return;
					}).FailSafe());
					return;
				}
			});
		}

		/// <summary>
		/// Given in seconds; 5 becomes a 5000 ms wait between polls.
		/// </summary>
		public const int MonitorInterval = 5;
		private readonly IApplicationLifecycle applicationState = null;
		private System.Threading.CancellationTokenSource pollingCancellation;

		private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			ChangeTo(Connectivity.NetworkAccess);
		}

		public NetworkAccess CurrentState
		{
			get => currentState;
			set
			{
				// Equal values are dropped, so observers see only transitions; Changed is a plain
				// Subject, so late subscribers get no initial value and should read CurrentState.
				if (currentState != value)
				{
					currentState = value;
					this.state.OnNext(currentState);
				}
			}
		}

		public void ChangeTo(NetworkAccess state)
		{
			this.CurrentState = state;
		}
	}
}
