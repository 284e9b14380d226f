/*
 * Shows alert and confirm dialogs on whichever activity most recently started or resumed, tracked
 * through activity lifecycle callbacks. Init creates the single instance and registers it with the
 * application, so it must run before any activity starts and before Instance is read. Each public
 * method passes a builder function to ShowAlertDialog. That method posts the work to the UI
 * thread, checks the activity and shows the dialog. A confirm whose dialog cannot be shown reports
 * an empty string.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.UI.Droid.Activities;
using Nornetix.UI.Droid.Framework.Content;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Exception = System.Exception;

namespace Nornetix.UI.Droid;

public class AndroidAlertPresenter : Java.Lang.Object, IAlertPresenter, Application.IActivityLifecycleCallbacks
{
    private static AndroidAlertPresenter? instance;
    /// <summary>
    /// Set on create, start and resume, and never cleared, so it keeps referring to the last such
    /// activity even after that activity finishes.
    /// </summary>
    private Activity? activeActivity;

    public static void Init(Application app)
    {
        instance = new AndroidAlertPresenter();
        app.RegisterActivityLifecycleCallbacks(instance);
    }

    public static AndroidAlertPresenter Instance => instance ?? throw new InvalidOperationException("Ensure to call AndroidAlertPresenter.Init first.");

    /// <summary>
    /// The handler runs on the button or on cancel; if the dialog is dropped it is never called,
    /// because no onDropped is passed.
    /// </summary>
    public void ShowMessage(string message, Action? handler)
    {
        ShowAlertDialog(context =>
        {
            var closeButton = context.Resources!.GetString(Resource.String.Ok);

            var builder = new AlertDialog.Builder(context, Resource.Style.AlertDialog)
                .SetMessage(message)
                .SetPositiveButton(closeButton!, (o, _) => { handler?.Invoke(); })
                .SetOnCancelListener(new DialogCancelListener(() => { handler?.Invoke(); }));

            return builder.Create();
        });
    }

    /// <summary>
    /// Only the first two buttons are used, as positive and negative. For buttons ["Yes","No"], the
    /// handler receives "Yes" or "No", and back or an outside tap gives an empty string.
    /// </summary>
    public void Confirm(string message, Action<string> handler, params string[] buttons)
    {
        ShowAlertDialog(context =>
        {
            var builder = new AlertDialog.Builder(context, Resource.Style.AlertDialog).SetMessage(message);

            if (buttons.Length is not 0)
                builder.SetPositiveButton(buttons[0], (s, e) => { handler(buttons[0]); });

            if (buttons.Length > 1)
                builder.SetNegativeButton(buttons[1], (s, e) => { handler(buttons[1]); });

            builder.SetOnCancelListener(new DialogCancelListener(() => { handler(string.Empty); }));

            return builder.Create();
        }, () => { handler(string.Empty); });
    }

    /// <summary>
    /// TrySetResult keeps the first answer and ignores any later one, so a dialog that is both
    /// dropped and cancelled cannot throw. A dropped dialog completes the task with an empty
    /// string.
    /// </summary>
    public Task<string> ConfirmAsync(string message, params string[] buttons)
    {
        var completionSource = new TaskCompletionSource<string>();

        Confirm(message, button => { completionSource.TrySetResult(button); }, buttons);

        return completionSource.Task;
    }

    private void ShowAlertDialog(Func<Context, AlertDialog> build, Action? onDropped = null)
    {
        // Dialogs requested before any activity starts, or before Init, are logged and dropped;
        // onDropped then answers for the dialog (a confirm reports it as cancelled).
        if (activeActivity is null)
        {
            ErrorWatcher.LogMessage("No active activity to show dialog.");
            onDropped?.Invoke();
            return;
        }

        activeActivity.RunOnUiThread(() =>
        {
            // The field is read again here, because lifecycle callbacks may have replaced it
            // before this runs on the UI thread; that activity is the one validated.
            var context = activeActivity;

            if (!ValidateActivity(context))
            {
                onDropped?.Invoke();
                return;
            }

            try
            {
                build(context).Show();
            }
            catch (Android.Views.WindowManagerBadTokenException ex)
            {
                ErrorWatcher.TrackError(ex);
                onDropped?.Invoke();
            }
        });
    }

    private static bool ValidateActivity(Activity? activity)
    {
        if (activity is not null && !activity.IsFinishing && !activity.IsDestroyed)
            return true;

        ErrorWatcher.LogMessage($"Activity \"{activity}\" is not in a proper state to show a dialog.");

        return false;
    }

    void Application.IActivityLifecycleCallbacks.OnActivityCreated(Activity? activity, Bundle? savedInstanceState)
    {
        activeActivity = activity;
    }

    void Application.IActivityLifecycleCallbacks.OnActivityDestroyed(Activity? activity)
    {
    }

    void Application.IActivityLifecycleCallbacks.OnActivityPaused(Activity? activity)
    {
    }

    void Application.IActivityLifecycleCallbacks.OnActivityResumed(Activity? activity)
    {
        activeActivity = activity;
    }

    void Application.IActivityLifecycleCallbacks.OnActivitySaveInstanceState(Activity? activity, Bundle? outState)
    {
    }

    void Application.IActivityLifecycleCallbacks.OnActivityStarted(Activity? activity)
    {
        activeActivity = activity;
    }

    void Application.IActivityLifecycleCallbacks.OnActivityStopped(Activity? activity)
    {
    }
}
