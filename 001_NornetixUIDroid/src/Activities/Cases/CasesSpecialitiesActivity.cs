using Android.App;
using Android.Content.PM;
using Android.OS;
using Nornetix.Core.Presentation.Cases;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Activities.Cases
{
    /// <summary>
    /// The Cases section: its specialities, each opening the speciality's cases, and in the
    /// toolbar's menu a new case and the user's case log.
    /// </summary>
    [Activity(Label = "CasesSpecialitiesActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    [NavigatableActivity(typeof(SelectSpecialityViewModel))]
    public class CasesSpecialitiesActivity : BaseSpecialitiesActivity<SelectSpecialityViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The toolbar is there when the section is a root screen, as the side menu opens it.
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar == null)
            {
                return;
            }

            var newCase = toolbar.Menu.Add(GetString(Resource.String.cases_new_case));
            var myCaseLog = toolbar.Menu.Add(GetString(Resource.String.cases_my_case_log));
            toolbar.MenuItemClick += (_, e) =>
            {
                if (e.Item == newCase)
                    ViewModel.CreateNewCase();
                else if (e.Item == myCaseLog)
                    ViewModel.ToMyCaseLog();
            };
        }
    }
}
