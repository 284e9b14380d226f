/*
 * Drives a tracker screen for one POCL program: Initialize picks a loader, the base class runs it,
 * and the loaded PoclInfo feeds both the summary properties and an infinite activity list. A
 * positive group id loads that group; any other id loads the latest one. Either way, the initial
 * bunches arrive with the group info, and later pages are fetched through LoadItems by group id.
 * Until a load has stored group info, the GroupInfo-backed properties fall back to zero, false or
 * null, and the collection-backed members stay null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Groups
{
	public class PoclTrackerViewModel : TrackerViewModel, IHasInitializer<int>
	{
		/// <summary>
		/// Passed to the service as the bunch size for the initial load, whether it loads by id or
		/// loads the latest group.
		/// </summary>
		private const int BunchSize = 5;

		private readonly IPoclService _poclservice;

		private int _groupId;
		private InfiniteCollectionEx<PoclActivityItem>? _collection;

		private PoclInfo? GroupInfo => (PoclInfo?) _groupInfo;

		#region Items

		/// <summary>
		/// Количество проверок с заполненным обоснованием
		/// </summary>
		public int EvidenceVotedCount => GroupInfo?.EvidenceVotedCount ?? 0;

		/// <summary>
		/// Количество отзывов с заполненным обоснованием
		/// </summary>
		public int CommentWithEvidenceCount => GroupInfo?.CommentWithEvidenceCount ?? 0;

		/// <summary>
		/// Осталось проверок с заполненным обоснованием
		/// </summary>
		public int CaseVoteWithEvidenceLeft => GroupInfo?.CaseVoteWithEvidenceLeft ?? 0;

		/// <summary>
		/// Осталось активностей
		/// </summary>
		public int ActivitiesLeft => GroupInfo?.ActivitiesLeft ?? 0;

		#endregion

		#region Numbers

		/// <summary>
		/// Число CME полученное
		/// </summary>
		public decimal TotalPclCme => GroupInfo?.TotalPclCme ?? 0;

		/// <summary>
		/// Число CME полученное, в строке
		/// </summary>
		public string TotalPclCmeDisplayString => GetFormattedDecimal(TotalPclCme);

		/// <summary>
		/// Максимальное число CME
		/// </summary>
		public decimal MaximumPclCme => GroupInfo?.MaximumPclCme ?? 0;

		/// <summary>
		/// Максимальное число CME, в строке
		/// </summary>
		public string MaximumPclDisplayString => GetFormattedDecimal(MaximumPclCme);

		#endregion

		#region TrackerViewModel

		public override VideoContent? IntroVideo => GroupInfo?.IntroVideo;

		/// <inheritdoc />
		public override IValueContainer<int?> Total => _collection?.Total!;

		// В новом приложении это свойство не используется
		[Obsolete]
		public IDynamicCollection<PoclActivityItem>? Activities => _collection?.Items;

		public InfiniteCollectionEx<PoclActivityItem>? ActivitiesInfiniteCollection => _collection;

		public override bool HasMoreItems => _collection?.HasMore ?? false;

		public override IAsyncOperation? LoadMore => _collection?.LoadMore;

		public override IAsyncOperation? Refresh => _collection?.Refresh;

		/// <summary>
		/// Forwards straight to the collection, so subscribing before a load has created it throws;
		/// subscribe only after loading.
		/// </summary>
		public override event EventHandler EndReached
		{
			add => _collection!.EndReached += value;
			remove => _collection!.EndReached -= value;
		}

		public override bool ProgramStarted => GroupInfo?.State == CmePoclProgramState.Started ||
											   GroupInfo?.State == CmePoclProgramState.Finished;

		public override bool ProgramFinished => GroupInfo?.State == CmePoclProgramState.Finished;

		/// <summary>
		/// Completed, WaitingSurvey and HaveCertificate all report false until the program state is
		/// Started or Finished, whatever the group info holds.
		/// </summary>
		public override bool Completed =>
			ProgramStarted ? GroupInfo?.IsFull ?? false : false;

		public override bool WaitingSurvey =>
			ProgramStarted ? GroupInfo?.WaitigSurvey ?? false : false;

		public override int? SurveyId => GroupInfo?.SurveyId;

		public override bool HaveCertificate =>
			ProgramStarted ? GroupInfo?.HaveCertificate ?? false : false;

		public override string? CertificateDownloadUrl => GroupInfo?.CertificateDownloadUrl;

		public PoclTrackerViewModel(IPoclService poclservice)
		{
			_poclservice = poclservice;
		}

		#endregion

		private async Task Load(CancellationToken ct)
		{
			_groupInfo = await _poclservice
							  .GetById(_groupId, BunchSize, ct);

			InitItems();
		}

		private async Task LoadLast(CancellationToken ct)
		{
			_groupInfo = await _poclservice.GetLast(BunchSize, ct);

			InitItems();
		}

		/// <summary>
		/// Fetches the pages after the initial bunches, using the hint from the collection's
		/// options; this relies on _groupInfo being set, which holds because InitItems builds the
		/// collection only once the info exists.
		/// </summary>
		private async Task<TakeResult<PoclActivityItem>> LoadItems(TakeOptions options, CancellationToken ct)
		{
			return await _poclservice.GetItems(_groupInfo!.Id, options.Hint);
		}

		private void InitItems()
		{
			// If the service returned null, any collection built by an earlier load is left in
			// place.
			if (_groupInfo is not null)
			{
				_collection = InfiniteCollection.BunchedEx<PoclActivityItem>(LoadItems, GroupInfo!.Bunches);
				// The total comes from three counts rather than from the loaded items, e.g. 4
				// voted, 2 comments and 3 left give 9.
				_collection.SetTotal(EvidenceVotedCount + CommentWithEvidenceCount + CaseVoteWithEvidenceLeft);
			}
		}

		private string GetFormattedDecimal(decimal number)
		{
			// Whole numbers print with no decimals and others with one digit, in the current
			// culture, e.g. 3 gives "3" and 2.5 gives "2.5".
			var tail = Math.Ceiling(number) == number ? "0" : "0.0";

			return number.ToString(tail);
		}

		public override Screen GetScreenInfo() => new()
		{
			Name = Nornetix.Core.Infrastructure.Resources.Analytics.PoclTracker
		};

		public void Initialize(int groupId)
		{
			_groupId = groupId;
			// Zero or a negative id means no specific group, so the latest group is loaded
			// instead.
			Init(_groupId > 0 ? AsyncOperation.Create(Load) : AsyncOperation.Create(LoadLast));
		}

		public void Initialize(object parameters)
		{
			// Unboxes the parameter, so anything but a boxed int throws InvalidCastException.
			Initialize((int) parameters);
		}
	}
}
