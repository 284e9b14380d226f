using Android.App;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Activities.TechniqueGuide
{
    /// <summary>
    /// The technique guide's specialties (the side menu's Technique guide); a specialty opens its
    /// techniques' map.
    /// </summary>
    [NavigatableActivity(typeof(Core.Presentation.TechniqueGuide.SelectSpecialityViewModel))]
    [Activity(Label = "TechniqueGuideSpecialitiesActivity")]
    public class TechniqueGuideSpecialitiesActivity : BaseSpecialitiesActivity<Core.Presentation.TechniqueGuide.SelectSpecialityViewModel>
    {
    }
}
