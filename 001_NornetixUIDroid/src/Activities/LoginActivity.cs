/*
 * Handles the sign-in form: the login button sends the typed username and password to
 * App.Session.Login and shows the returned error text on failure. After a successful sign-in, the
 * screen either navigates to a NavItem that the intent references in ParametersClipboard, or
 * resolves the start page and goes there. The register button asks the navigation service for the
 * registration page.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Services;

namespace Nornetix.UI.Droid.Activities
{
    /// <summary>
    /// The sign-in screen: signs the user in through the session and then opens the page it was
    /// shown for (ShowLogin's next), else the start page as the launch does; Create Account opens
    /// the registration.
    /// </summary>
    [Activity(Label = "Sign in")]
    public class LoginActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_login);

            FindViewById<Button>(Resource.Id.login_button).Click += async (s, e) =>
            {
                var error = FindViewById<TextView>(Resource.Id.login_error);
                var result = await App.Session.Login(new Credentials
                {
                    Username = FindViewById<EditText>(Resource.Id.login_username).Text,
                    Password = FindViewById<EditText>(Resource.Id.login_password).Text
                });

                if (!result.Success)
                {
                    error.Text = result.Error;
                    return;
                }

                // Both checks are needed, because the intent may carry no reference and the object
                // it refers to may not be a NavItem; in either case sign-in falls through to the
                // start page.
                if (Intent.HasParametersByRef() && ParametersClipboard.Instance.Extract(Intent.GetParametersByRef()) is NavItem page)
                {
                    ObjectFactory.Instance.Get<INavigationService>().Navigate(page, NavOptions.ImmediateSet());
                    return;
                }

                var next = await NavigationServiceExtensions.ResolveStartupPageNavigation();
                next(ObjectFactory.Instance.Get<INavigationService>());
            };

            FindViewById<Button>(Resource.Id.login_register).Click += (s, e) =>
                ObjectFactory.Instance.Get<INavigationService>().ShowRegistration();
        }
    }
}
