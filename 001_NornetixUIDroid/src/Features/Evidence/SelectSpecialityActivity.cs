using Android.App;
using Android.Content.PM;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Features.Evidence;

/// <summary>
/// The side menu's Evidence: the site's specialities, each opening its evidence dashboard.
/// </summary>
[Activity(Label = "SelectSpecialityActivity", ScreenOrientation = ScreenOrientation.Portrait)]
[NavigatableActivity(typeof(Nornetix.Core.Presentation.Evidence.SelectSpecialityViewModel))]
public class SelectSpecialityActivity : BaseSpecialitiesActivity<Nornetix.Core.Presentation.Evidence.SelectSpecialityViewModel>
{
}
