/*
 * Drives the SkillMaster speciality list for one group. Initialize must run first to store the
 * group link and parse its Id. DoLoad fetches the group's procedure map and turns each
 * sub-speciality into a PassSpeciality whose hidden figures become -1 according to the user's
 * permissions. The view model acts as its own peak data provider, turning those figures into
 * patient-care data. Selecting a speciality, or switching to milestone mode, navigates onward with
 * the stored group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassPeak;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Microsoft.Toolkit.Mvvm.Messaging;
using SpecialtyItem = Nornetix.Core.Data.PassPeak.SpecialtyItem;

namespace Nornetix.Core.Presentation.SkillMaster;

public class SelectSpecialityViewModel : Common.SelectSpecialityViewModel, ISpecialtyPeakDataProvider, IHasInitializer<ObjectLink>, IHasInitializer
{
	private readonly ITechniqueGuideService _tgservice;
	private readonly INavigationService _navigation;
	private ObjectLink _group;
	private int _groupId;

	/// <summary>
	/// Medical knowledge info is switched off and patient care info is shown with preview, since
	/// GetAndWatchData fills only the PatientCare part.
	/// </summary>
	public SelectSpecialityViewModel(INavigationService navigation, ITechniqueGuideService tgservice)
	{
		_tgservice = tgservice;
		_navigation = navigation;
		MedicalKnowledgeInfo.Available = false;
		MedicalKnowledgeInfo.Preview = false;
		PatientCareInfo.Available = true;
		PatientCareInfo.Preview = true;
	}

	public void Initialize(ObjectLink group)
	{
		_group = group;
		// int.Parse throws when the link's Id is not an integer string; _groupId is the key for
		// the map request in DoLoad.
		_groupId = int.Parse(_group.Id);
	}

	public void Initialize(object parameters)
	{
		// Throws InvalidCastException when the parameter is not an ObjectLink.
		Initialize((ObjectLink)parameters);
	}

	public override string Title => "SkillMaster".Localize();

	public override ContentArea ContentArea => ContentArea.Skillmaster;

	public void SkillmasterTypeChangedToMilestone()
	{
		// No speciality is passed for the milestone list.
		_navigation.SkillmasterMilestoneProceduresList(_group, null);
	}

	protected override void OnSelect(BusinessLogic.Speciality speciality)
	{
		_navigation.SkillmasterAllProceduresList(_group, speciality);
	}

	protected override async Task<IEnumerable<BusinessLogic.Speciality>> DoLoad(CancellationToken ct)
	{
		OnPropertyChanged(nameof(Title));

		var map = await _tgservice.GetAllProceduresShortMap(_groupId);
		// Permissions are read once per load and decide which figures each PassSpeciality keeps or
		// replaces with -1.
		bool sm = UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus);
		bool tp = UserHasPermission(UserPermission.ViewOwnTaskProgressStatus);
		bool mse = UserHasPermission(UserPermission.ViewOwnFacultyMseStatus);
		// The Select is lazy, so PassSpeciality objects are built only when the caller enumerates,
		// and built anew on each enumeration.
		return map.SubSpecialities.Select(x => new PassSpeciality(x.SubSpeciality, sm, tp, mse));
	}

	protected override ISpecialtyPeakDataProvider GetDataProvider()
	{
		return this;
	}

	IObservable<SpecialtyItem> ISpecialtyPeakDataProvider.GetAndWatchData(BusinessLogic.Speciality specialty)
	{
		// item is null when the speciality is not a PassSpeciality; the null-conditional reads
		// then give null figures, and task progress falls back to 0.
		var item = specialty as PassSpeciality;
		// Permissions are read again at call time, and a missing permission sets its field to null
		// whatever value the item stores.
		bool sm = UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus);
		bool tp = UserHasPermission(UserPermission.ViewOwnTaskProgressStatus);
		bool mse = UserHasPermission(UserPermission.ViewOwnFacultyMseStatus);
		// Task progress is treated as a percentage: Completed takes the stored value out of a
		// fixed Total of 100, so 40 gives 40 of 100.
		var result = new SpecialtyItem
		{
			SpecialtyId = specialty.Id,
			PatientCare = new PatientCare
			{
				AchievedLevel = mse ? (float?)item?.AverageLevel : null,
				SelfProgress = sm ? item?.SmProgress : null,
				TaskProgress = tp ? new Accomplishment { Completed = item?.TaskProgress ?? 0, Total = 100 } : null
			}
		};
		// Emits this single item once and completes; later changes are not watched.
		return Observable.Return(result);
	}

	public override Screen GetScreenInfo()
	{
		return new Screen { Name = Infrastructure.Resources.Analytics.SkillmasterSpecialtiesListScreen };
	}
}
