/*
 * Holds one shared Android context, set by Capture and used as the fallback in SelfOrCurrent.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils
{
    using Android.Content;

    public static class CurrentContext
    {
        public static Context Instance { get; private set; }

        public static void Capture(Context context)
        {
            Instance = context;
        }

        public static Context SelfOrCurrent(this Context context)
        {
            // Returns null if Capture has never run and no context was passed.
            return context ?? Instance;
        }
    }
}
