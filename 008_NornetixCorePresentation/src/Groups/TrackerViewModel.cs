/*
 * Serves as the base for group tracker screens. A subclass passes its load operation to Init, and
 * Load or LoadIfNeeded runs it. The operation's start and end events raise StartLoad or FinishLoad
 * along with a Loading change notification. Loaded becomes true once a subclass has stored group
 * info in _groupInfo.
 */
using System;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Groups
{
	public abstract class TrackerViewModel : ViewModel, ITrackable, IScreen
	{
		private IAsyncOperation? _load;

		public event Action? StartLoad;
		public event Action? FinishLoad;

		protected GroupInfo? _groupInfo;

		public bool Loading => _load?.IsRunning.Value ?? false;
		public bool Loaded => _groupInfo != null;

		public string? Title => _groupInfo?.GroupName;
		public string? Description => _groupInfo?.Description;
		public abstract VideoContent? IntroVideo { get; }

		public abstract bool ProgramStarted { get; }
		public abstract bool ProgramFinished { get; }
		public abstract bool Completed { get; }
		public abstract bool WaitingSurvey { get; }
		public abstract int? SurveyId { get; }
		public abstract bool HaveCertificate { get; }
		public abstract string? CertificateDownloadUrl { get; }

		public abstract bool HasMoreItems { get; }
		public abstract IValueContainer<int?> Total { get; }
		public abstract IAsyncOperation? LoadMore { get; }
		public abstract IAsyncOperation? Refresh { get; }
		public abstract event EventHandler EndReached;

		protected void Init(IAsyncOperation load)
		{
			_load = load;
			// Handlers go through Weak.EventHandler, with the instance passed in as me instead of
			// capturing this directly.
			_load.Start += Weak.EventHandler<TrackerViewModel>(this, me => me._load_Start);
			_load.End += Weak.EventHandler<TrackerViewModel, AsyncOperationArgs>(this, (me, sender, args) => me._load_End(sender, args));
		}

		public void Load()
		{
			// Requires Init to have been called first; otherwise _load is null and this throws.
			_load!.Execute();
		}

		public void LoadIfNeeded()
		{
			// Skips reloading once group info exists, and ignores repeat calls while a load is
			// still running.
			if (!Loaded && !Loading)
			{
				Load();
			}
		}

		private void _load_End(object sender, AsyncOperationArgs e)
		{
			FinishLoad?.Invoke();
			OnPropertyChanged(nameof(Loading));
		}

		private void _load_Start(object sender, EventArgs e)
		{
			StartLoad?.Invoke();
			OnPropertyChanged(nameof(Loading));
		}

		public abstract Screen GetScreenInfo();
	}
}
