using Android.App;
using Android.Content.PM;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Features.Podcasts;

/// <summary>
/// The side menu's Podcasts: the site's specialties, each opening its podcasts dashboard.
/// </summary>
[Activity(Label = "SelectSpecialtyActivity", ScreenOrientation = ScreenOrientation.Portrait)]
[NavigatableActivity(typeof(Nornetix.Core.Presentation.Podcasts.SelectSpecialtyViewModel))]
public class SelectSpecialtyActivity : BaseSpecialitiesActivity<Nornetix.Core.Presentation.Podcasts.SelectSpecialtyViewModel>
{
}
