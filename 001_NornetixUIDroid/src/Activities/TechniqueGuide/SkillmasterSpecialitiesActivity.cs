using Android.App;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters;

namespace Nornetix.UI.Droid.Activities.TechniqueGuide
{
    /// <summary>
    /// A group's skillmaster specialties, with each one's mastery; a specialty opens its skillmaster
    /// map, and Milestone SkillMaster the group's milestone procedures.
    /// </summary>
    [NavigatableActivity(typeof(Core.Presentation.SkillMaster.SelectSpecialityViewModel))]
    [Activity(Label = "SkillmasterSpecialitiesActivity")]
    public class SkillmasterSpecialitiesActivity : BaseSpecialitiesActivity<Core.Presentation.SkillMaster.SelectSpecialityViewModel>
    {
        /// <summary>
        /// The list's screen is made: Milestone SkillMaster goes over the list, at its foot.
        /// </summary>
        protected override void OnAdapterCreated(SpecialtiesListAdapter adapter)
        {
            base.OnAdapterCreated(adapter);

            var milestone = new Button(this) { Text = Localizer.Localize("MilestoneSkillmaster"), Elevation = 8 };
            milestone.Click += (_, _) => ViewModel?.SkillmasterTypeChangedToMilestone();
            (HostedFragment?.View as FrameLayout)?
                .AddView(milestone, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Bottom | GravityFlags.End));
        }
    }
}
