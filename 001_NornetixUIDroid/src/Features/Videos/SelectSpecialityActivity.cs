using Android.App;
using Android.Content.PM;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Features.Videos;

/// <summary>
/// The side menu's Videos: the site's specialities, each opening its videos dashboard.
/// </summary>
[Activity(Label = "SelectSpecialityActivity", ScreenOrientation = ScreenOrientation.Portrait)]
[NavigatableActivity(typeof(Nornetix.Core.Presentation.Videos.SelectSpecialityViewModel))]
public class SelectSpecialityActivity : BaseSpecialitiesActivity<Nornetix.Core.Presentation.Videos.SelectSpecialityViewModel>
{
}
