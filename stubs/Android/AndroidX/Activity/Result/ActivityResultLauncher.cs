// Stand-in of Android for this project: androidx.activity.result's launcher and callback. Launching
// starts the contract's intent, awaiting its result; the host answers with DispatchResult (or the
// instrumentation's SendResult), which the contract turns into the callback's value.

using Android.Content;
using AndroidX.Activity.Result.Contract;

namespace AndroidX.Activity.Result
{
    /// <summary>
    /// Unlike AndroidX, Launch adds this launcher to a static Launched list and, for an intent
    /// naming no component, queues DispatchResult on the instrumentation; Unregister only drops it
    /// from that list.
    /// </summary>
    public class ActivityResultLauncher : Java.Lang.Object
    {
        readonly Func<Context> context;
        readonly ActivityResultContract contract;
        readonly IActivityResultCallback callback;

        internal ActivityResultLauncher(Func<Context> context, ActivityResultContract contract, IActivityResultCallback callback)
        {
            this.context = context;
            this.contract = contract;
            this.callback = callback;
        }

        public static List<ActivityResultLauncher> Launched { get; } = new();

        public void Launch(Java.Lang.Object input)
        {
            Launched.Add(this);
            var intent = contract.CreateIntent(context(), input);
            if (intent.Component == null)
                Android.App.Instrumentation.Current.AwaitedResults.Add((intent, DispatchResult));
            context().StartActivity(intent);
        }

        public void DispatchResult(Android.App.Result resultCode, Intent intent) => callback.OnActivityResult(contract.ParseResult((int)resultCode, intent));

        public void Unregister() => Launched.Remove(this);
    }

    public interface IActivityResultCallback : Android.Runtime.IJavaObject
    {
        void OnActivityResult(Java.Lang.Object result);
    }

    public class ActivityResult : Java.Lang.Object
    {
        public ActivityResult(int resultCode, Intent data)
        {
            ResultCode = resultCode;
            Data = data;
        }

        public int ResultCode { get; }

        public Intent Data { get; }
    }
}
