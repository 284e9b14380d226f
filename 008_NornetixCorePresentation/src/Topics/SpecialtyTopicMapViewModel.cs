/*
 * Builds the section, chapter and topic tree for one speciality and marks which topics can be
 * opened offline. LoadMap takes the full topic map, online or from the stored copy with an online
 * fallback, finds the speciality by id and walks its sections, chapters and topics. Each level is
 * added to the map after its parent, so that the parent's index is known. A topic is flagged for
 * offline use when its id is among the stored offline topics and the base class allows offline
 * topics. Selecting a topic or the high-yield command navigates away through the navigation
 * service.
 */
using System.Windows.Input;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Nornetix.Core.Presentation.Maps;
using Nornetix.Core.Presentation.PassPeak;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.Topics;

namespace Nornetix.Core.Presentation.Topics
{
	public class SpecialtyTopicMapViewModel : SpecialtyItemsMapViewModel, IScreen, Analytics.ITrackable
	{
		private readonly INavigationService _navigation;
		private readonly ITopicsService _service;

		public SpecialtyTopicMapViewModel(
			ITopicsService service,
			INavigationService navigation,
			IPassPeakService passPeak,
			IInternetConnectionMonitor internetConnectionMonitor,
			IOfflineContentProcessService offlineContentProcessService ) : base( passPeak , internetConnectionMonitor, offlineContentProcessService )
		{
			_service = service;
			_navigation = navigation;

			// The false argument is MvvmLight's keepTargetAlive flag, so the command refers to
			// this view model only weakly.
			ShowHighYieldDashboard = new RelayCommand( ExecuteShowHighYieldTopics, false );
			MedicalKnowlege.Preview = true;
			PatientCare.Preview = false;
		}

		public ICommand ShowHighYieldDashboard { get; internal set; }

		protected override async Task LoadMap(Map map)
		{
			// This list is read once per load and then checked for each topic below.
			var offlineTopics = _service.GetOfflineTopicMap();
			TopicMap entire;
			if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
			{
				entire = await _service.GetTopicMap();
			}
			else
			{
				entire = await _service.GetOfflineTopicFullMap();

				if (entire == null || !entire.Specialities.Any())
				{
					entire = await _service.GetTopicMap();
				}
			}

			// A speciality that is not in the map, or a null map, leaves the loop empty and the
			// map unchanged.
			var spec = entire?.Specialities?.FirstOrDefault(x => x.Id == Specialty.Id);

			foreach (var sectionEntry in spec?.Sections.SelfOrEmpty() ?? Enumerable.Empty<SectionEntry>())
			{
				var sec = BuildSection(sectionEntry);
				map.AddSection(sec);

				foreach (var chapterEntry in sectionEntry.Chapters.SelfOrEmpty())
				{
					var chap = BuildChapter(chapterEntry);
					// The chapter goes under the SectionIndex of the section added just above, so
					// AddSection has to run first.
					map.AddChapter(sec.SectionIndex, chap);

					foreach (var t in chapterEntry.Topics)
					{
						var item = BuildItem(t);
						// Offline topics are matched by id alone, so a stored topic whose title
						// differs still counts; the hash also uses only the id.
						if (offlineTopics.Contains(t, ComparerHelpers.FromLinq<ObjectLink>((a, b) => a.Id == b.Id, a => a.Id.GetHashCode())))
						{
							// Even for a matching topic the flag follows CanUseOfflineTopics, so
							// it stays false when offline use is off; topics with no match keep
							// the false set in BuildItem.
							item.IsAvailableWhenOffline = CanUseOfflineTopics;
						}

						map.AddItem(sec.SectionIndex, chap.ChapterIndex, item);
					}
				}
			}
		}

		protected override void ExecuteShowItem(Item item)
		{
			_navigation.ShowTopic(new ObjectLink(item.Id, item.Title));
		}

		private void ExecuteShowHighYieldTopics()
		{
			_navigation.ShowHighYieldTopics(Specialty);
		}

		private Section BuildSection(SectionEntry entry)
		{
			return new Section
			{
				Title = entry.Title
			};
		}

		/// <summary>
		/// Chapters start collapsed, and each score block is created empty only when its flag is
		/// set; otherwise it is null.
		/// </summary>
		private Chapter BuildChapter(ChapterEntry entry)
		{
			return new Chapter
			{
				Title = entry.Title,
				Expanded = false,
				MedicalKnowledge = _showMedicalKnowledge ? new MedicalKnowledge() : null,
				PatientCare = _showPatientCare ? new PatientCare() : null,
			};
		}

		private Item BuildItem(ObjectLink topic)
		{
			return new Item
			{
				Id = topic.Id,
				Title = topic.Title,
				MedicalKnowledge = _showMedicalKnowledge ? new MedicalKnowledge() : null,
				PatientCare = _showPatientCare ? new PatientCare() : null,
				IsAvailableWhenOffline = false
			};
		}

		public Screen GetScreenInfo()
		{
			return new()
			{
				Name = Infrastructure.Resources.Analytics.TopicsSpecialtyTopicsListScreen
			};
		}

		/// <summary>
		/// A section type that adds its own header text.
		/// </summary>
		public class TopicHeader : Section
		{
			public string Header { get; set; }
		}
	}
}
