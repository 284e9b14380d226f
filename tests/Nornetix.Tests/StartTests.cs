using System.Reflection;
using Android.App;
using Android.Content;
using Android.Runtime;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid;
using Nornetix.UI.Droid.Activities;
using Xunit;

namespace Nornetix.Tests;

/// <summary>
/// The program's start as examples/Start runs it: 001's MainApplication on the Android stand-in,
/// then its launcher activity through its lifecycle.
/// </summary>
[Collection("App")]
public class StartTests
{
    [Fact]
    public void Start_WithNoOneSignedIn_RoutesFromLaunchViewModelToTheSignInScreen()
    {
        var saved = ObjectFactory.Instance;
        try
        {
            var app = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            var tokens = Path.Combine(app.FilesDir.AbsolutePath, "secure");
            if (Directory.Exists(tokens))
                Directory.Delete(tokens, true);
            Instrumentation.Current.CallApplicationOnCreate(app);

            var launcher = typeof(MainApplication).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var launch = (LaunchActivity)Instrumentation.Current.Launch(launcher, new Intent(app, launcher));

            Assert.IsType<LaunchViewModel>(launch.ViewModel);
            var shown = Instrumentation.Current.Activities.Last();
            Assert.IsType<LoginActivity>(shown);
            Assert.NotNull(shown.FindViewById(Resource.Id.login_button));
        }
        finally
        {
            ObjectFactory.Instance = saved;
        }
    }
}
