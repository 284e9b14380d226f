using Android.App;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Activities.TechniqueGuide
{
    /// <summary>
    /// A group's skillmaster specialties; a specialty opens its skillmaster map.
    /// </summary>
    [NavigatableActivity(typeof(Core.Presentation.SkillMaster.SelectSpecialityViewModel))]
    [Activity(Label = "SkillmasterSpecialitiesActivity")]
    public class SkillmasterSpecialitiesActivity : BaseSpecialitiesActivity<Core.Presentation.SkillMaster.SelectSpecialityViewModel>
    {
    }
}
