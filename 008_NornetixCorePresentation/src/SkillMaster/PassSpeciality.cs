/*
 * Carries a speciality's progress figures for display, using -1 to mark each figure the viewer may
 * not see.
 */
using Nornetix.Core.BusinessLogic.SkillMaster.Pass;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace Nornetix.Core.Presentation.SkillMaster;

public class PassSpeciality : BusinessLogic.Speciality
{
	public decimal AverageLevel { get; }
	public int SmProgress { get; }
	public int TaskProgress { get; }

	/// <summary>
	/// Each figure is copied from the map entry only when its show flag is set; showFacultyMSE
	/// false gives AverageLevel -1.
	/// </summary>
	public PassSpeciality(
		MapSpecialityEntry entry,
		bool showSelfMastery,
		bool showTaskProgress,
		bool showFacultyMSE
	) : base(entry.Id, entry.Name)
	{
		AverageLevel = showFacultyMSE ? entry.AverageLevel : -1;
		SmProgress = showSelfMastery ? entry.SmProgress : -1;
		TaskProgress = showTaskProgress ? entry.TaskProgress : -1;
	}

	/// <summary>
	/// Newtonsoft.Json uses this when deserializing; values, including any -1 markers, are stored
	/// as given, with no flag checks.
	/// </summary>
	[JsonConstructor]
	public PassSpeciality(string id, string title, decimal averageLevel, int smProgress, int taskProgress) : base(id, title)
	{
		AverageLevel = averageLevel;
		SmProgress = smProgress;
		TaskProgress = taskProgress;
	}
}
