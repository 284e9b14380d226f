using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.RemoteNotification;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.Inject;
using Nornetix.UI.Droid.Fragments.Common;
using Xunit;
using static Nornetix.Tests.PresentationFoundationTests;

namespace Nornetix.Tests;

/// <summary>
/// A screen fragment of 001 (the article redirect, on BaseViewModelFragment2) hosted by an activity
/// on the Android stand-in, its view model made by the fragment's own helper and bound to its views.
/// Runs in the App collection, since it swaps ObjectFactory.Instance and signs App.Session in.
/// </summary>
[Collection("App")]
public class FragmentLifecycleTests
{
    private readonly AppHost _host;

    public FragmentLifecycleTests(AppHost host)
    {
        _host = host;
    }

    [Fact]
    public async Task RedirectFragment_ShowsTitleAndRedirectState_ThenNavigates_AndDestroysItsModelWhenRemoved()
    {
        var lookups = 0;
        _host.Respond = (request, body) => request.Url.AbsolutePath switch
        {
            "/token" => (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}"),
            "/2/api/users/u7" => (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\",\"LastName\":\"Lee\"}"),
            "/api/articles/by-pmid/123/id" => ++lookups == 1 ? (500, "{\"Message\":\"down\"}") : (200, "{\"ItemId\":77}"),
            _ => (404, ""),
        };
        await App.Session.Login(new Credentials { Username = "ann", Password = "secret" });
        var navigation = Recorder<INavigationService>.Create();
        var saved = ObjectFactory.Instance;
        // The screens' view models come from the app's composition root, with the navigation
        // recorded and the API aimed at the host.
        var screens = SimpleInjectorObjectFactoryBuilder.BuildFactory(container =>
        {
            container.Options.AllowOverridingRegistrations = true;
            foreach (var type in new[] { typeof(IAlertPresenter), typeof(IToasts), typeof(IRemoteDocuments), typeof(IHttpMessageHandlerFactory), typeof(IDevice) })
                container.RegisterInstance(type, CompositionRootTests.Nothing.For(type));
            container.RegisterInstance((INavigationService)(object)navigation);
            container.RegisterInstance(_host.Get<IApiService>());
        });
        ObjectFactory.Instance = screens;
        ViewModelFactory.Init(screens);
        var activity = (FragmentActivity)Instrumentation.Current.Launch(typeof(FragmentActivity), new Intent());
        try
        {
            var fragment = new RedirectFragment();
            fragment.SetModelType(typeof(ArticleRedirectViewModel));
            fragment.SetParametersReference(new ArticleRedirectViewModel.Params("123"));
            activity.SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();

            var model = (ArticleRedirectViewModel)fragment.ViewModel;
            var root = (ViewGroup)fragment.View;
            Assert.Equal("PMID: 123", fragment.NavigationItem.Title);
            Assert.True(model.IsActive);

            // The first lookup fails: the view shows the error over the screen and nothing opens.
            await WaitFor(() => model.Redirect.State == AsyncOperationState.Failed && root.FindViewById<FrameLayout>(Resource.Id.state_overlay)?.GetChildAt(0) != null);
            var overlay = root.FindViewById<FrameLayout>(Resource.Id.state_overlay);
            Assert.IsType<TextView>(overlay.GetChildAt(0));
            Assert.Empty(navigation.Calls);

            // A retry succeeds: the overlay goes and the article opens in the redirect's place.
            model.Redirect.Execute();
            await WaitFor(() => navigation.Calls.Count > 0 && root.FindViewById(Resource.Id.state_overlay) == null);
            Assert.Equal(new[] { "Navigate" }, navigation.Calls);
            Assert.Null(root.FindViewById(Resource.Id.state_overlay));

            activity.SupportFragmentManager.BeginTransaction().Remove(fragment).Commit();

            Assert.Null(fragment.View);
            Assert.False(model.IsActive);
            Assert.True(model.Scope.IsDisposed);
        }
        finally
        {
            Instrumentation.Current.CallActivityOnDestroy(activity);
            ObjectFactory.Instance = saved;
            ViewModelFactory.Init(saved);
            await App.Session.Logout();
        }
    }
}
