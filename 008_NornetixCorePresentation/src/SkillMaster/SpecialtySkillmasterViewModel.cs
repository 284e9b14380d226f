/*
 * Shows one speciality's SkillMaster tree of sections, chapters and topic links, or the group's
 * milestone map. Initialize stores the speciality, group and mode and builds the title. Fetch then
 * loads the map for that mode, and Speciality picks its node once, from which Sections, chapters
 * and topics are read. Each chapter and topic is copied into a new object whose progress figures
 * are replaced by -1 when the user lacks the matching permission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.SkillMaster.Pass;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Maps;
using MapSectionEntry = Nornetix.Core.BusinessLogic.SkillMaster.Pass.MapSectionEntry;
using MapChapterEntry = Nornetix.Core.BusinessLogic.SkillMaster.Pass.MapChapterEntry;
using MapSpecialityNode = Nornetix.Core.BusinessLogic.SkillMaster.Pass.MapSpecialityNode;
using TechniqueGuideMap = Nornetix.Core.BusinessLogic.SkillMaster.Pass.TechniqueGuideMap;

namespace Nornetix.Core.Presentation.SkillMaster;

public class SpecialtySkillmasterViewModel : SpecialtyListViewModel<MapSpecialityNode, MapSectionEntry, MapChapterEntry>,
	ITree<MapSectionEntry, MapChapterEntry, TechniqueGuideLink>, IHasInitializer<SpecialtySkillmasterViewModel.Params>, IHasInitializer
{
	/// <summary>
	/// GroupId must hold an integer string, because Initialize parses it with int.Parse.
	/// </summary>
	public class Params
	{
		public string GroupId { get; set; }
		public ObjectLink Speciality { get; set; }
		public bool IsMilestione { get; set; }
	}

	private readonly ITechniqueGuideService _tgservice;
	private MapSpecialityNode _speciality;
	private TechniqueGuideMap _map;
	private int _groupId;
	private bool _ismilestone;

	public SpecialtySkillmasterViewModel(ITechniqueGuideService tgservice)
	{
		_tgservice = tgservice;
		ShowChapterState = true;
	}

	public void Initialize(Params parameters)
	{
		SetSpecialty(parameters.Speciality);
		_groupId = int.Parse(parameters.GroupId);
		_ismilestone = parameters.IsMilestione;
		// Milestone mode uses a fixed localized title; otherwise the speciality title fills the
		// localized template, and a null speciality leaves that slot empty. The result is
		// upper-cased.
		Title = (IsMilestone ? "MilestoneSkillmaster".Localize() : string.Format("AllSkillmaster".Localize(), parameters.Speciality?.Title)).ToUpper();
	}

	public void Initialize(object parameters)
	{
		Initialize((Params)parameters);
	}

	protected override string ScreenName => Infrastructure.Resources.Analytics.SkillmasterSpecialtyListScreen;

	protected override async Task Fetch()
	{
		// Milestone mode loads the whole group's milestone map; otherwise the request covers all
		// procedures of the group for the current SpecialityId.
		_map = IsMilestone ?
			await _tgservice.GetMilestoneShortMap(_groupId) :
			await _tgservice.GetAllProceduresShortMap(_groupId, SpecialityId);
	}

	public bool IsMilestone => _ismilestone;
	public int GroupId => _groupId;
	public bool ShowChapterState { get; set; }

	public override List<MapChapterEntry> GetChapters(MapSectionEntry section)
	{
		// Each figure passes through an identity function when permitted, or through one returning
		// the -1 hidden marker; a SmProgress of 70 shows as -1 without the self-mastery
		// permission.
		Func<int, int> selfMasteryOrHidden = UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus) ? x => x : x => -1;
		Func<int, int> taskProgressOrHidden = UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) ? x => x : x => -1;
		Func<decimal, decimal> levelOrHidden = UserHasPermission(UserPermission.ViewOwnFacultyMseStatus) ? x => x : x => -1;

		// A null section gives null, not an empty list. Topics are assigned as they are, with raw
		// figures, and GetTopics applies the permission filter to them later.
		return section?.Chapters.Select(x => new MapChapterEntry
		{
			Id = x.Id,
			Title = x.Title,
			Topics = x.Topics,
			AverageLevel = levelOrHidden(x.AverageLevel),
			SmProgress = selfMasteryOrHidden(x.SmProgress),
			TaskProgress = taskProgressOrHidden(x.TaskProgress)
		}).ToList();
	}

	public override List<ObjectLink> GetTopics(MapChapterEntry chapter)
	{
		Func<int, int> selfMasteryOrHidden = UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus) ? x => x : x => -1;
		Func<int, int> taskProgressOrHidden = UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) ? x => x : x => -1;
		Func<decimal, decimal> levelOrHidden = UserHasPermission(UserPermission.ViewOwnFacultyMseStatus) ? x => x : x => -1;

		// A chapter without topics gives an empty list; each topic becomes a TechniqueGuideLink
		// typed as ObjectLink.
		return chapter.Topics?.Select(x => new TechniqueGuideLink
		{
			Id = x.Id,
			Title = x.Title,
			Level = levelOrHidden(x.Level),
			SmProgress = selfMasteryOrHidden(x.SmProgress),
			TaskProgress = taskProgressOrHidden(x.TaskProgress)
		}).Cast<ObjectLink>().ToList() ?? new List<ObjectLink>();
	}

	public override ObjectLink GetChapterLink(MapChapterEntry chapter)
	{
		Func<int, int> selfMasteryOrHidden = UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus) ? x => x : x => -1;
		Func<int, int> taskProgressOrHidden = UserHasPermission(UserPermission.ViewOwnTaskProgressStatus) ? x => x : x => -1;
		Func<decimal, decimal> levelOrHidden = UserHasPermission(UserPermission.ViewOwnFacultyMseStatus) ? x => x : x => -1;

		// Only a milestone chapter with no topics becomes a link of its own, carrying the
		// chapter's averaged figures; every other chapter gives null.
		return IsMilestone && chapter.Topics == null ?
		new TechniqueGuideLink
		{
			Id = chapter.Id,
			Title = chapter.Title,
			Level = levelOrHidden(chapter.AverageLevel),
			SmProgress = selfMasteryOrHidden(chapter.SmProgress),
			TaskProgress = taskProgressOrHidden(chapter.TaskProgress),
		} : null;
	}

	/// <summary>
	/// Kept in _speciality once found. Read before Fetch sets _map, it yields null and is tried
	/// again on the next read. Milestone mode takes the first sub-speciality, otherwise the one
	/// matching SpecialityId; First throws InvalidOperationException when nothing matches.
	/// </summary>
	public override MapSpecialityNode Speciality => _speciality ??=
		_map?.SubSpecialities?.First(x => IsMilestone || x.SubSpeciality.Id == SpecialityId);

	/// <summary>
	/// Null until Speciality resolves.
	/// </summary>
	public override List<MapSectionEntry> Sections => Speciality?.Sections;

	public override string GetSectionTitle(MapSectionEntry section)
	{
		return section.Name;
	}

	public override string GetChapterTitle(MapChapterEntry chapter)
	{
		// A missing title is shown as empty text.
		return chapter.Title ?? "";
	}

	public IReadOnlyList<TechniqueGuideLink> TreeGetItems(MapChapterEntry chapter)
	{
		// Reuses GetTopics, so the same permission filtering applies; the as-cast cannot yield
		// null here because GetTopics builds only TechniqueGuideLink items.
		return GetTopics(chapter).Select(x => x as TechniqueGuideLink).ToList();
	}
}
