/*
 * Counts started activities across the app and tells the injected lifecycle when the app as a
 * whole enters the foreground or background. A start that brings the count to one calls
 * EnterForeground(false), and a stop that brings it to zero calls EnterBackground(false). Neither
 * call is made when the stopping activity was changing configuration.
 */
using Android.App;
using Android.OS;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

namespace Nornetix.UI.Droid;

public class ActivityLifecycleHandler(IApplicationLifecycle applicationLifecycle) : Java.Lang.Object,
    Application.IActivityLifecycleCallbacks
{
    private int activityReferences;
    private readonly IApplicationLifecycle? applicationLifecycle = applicationLifecycle;
    /// <summary>
    /// Set on each stop and read by the next start, so an activity recreated after rotation does
    /// not count as leaving or re-entering the foreground.
    /// </summary>
    private bool isActivityChangingConfigurations;

    public void OnActivityCreated(Activity activity, Bundle? savedInstanceState)
    {
    }

    public void OnActivityDestroyed(Activity activity)
    {
    }

    public void OnActivityPaused(Activity activity)
    {
    }

    public void OnActivityResumed(Activity activity)
    {
    }

    public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
    {
    }

    public void OnActivityStarted(Activity activity)
    {
        activityReferences += 1;

        if (activityReferences is 1 && !isActivityChangingConfigurations)
            applicationLifecycle?.EnterForeground(false);
    }

    public void OnActivityStopped(Activity activity)
    {
        isActivityChangingConfigurations = activity.IsChangingConfigurations;
        activityReferences -= 1;

        if (activityReferences == 0 && !isActivityChangingConfigurations)
            applicationLifecycle?.EnterBackground(false);
    }
}
