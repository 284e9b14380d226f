/*
 * Sends screen views and events to Firebase Analytics. Each call builds a Bundle of string
 * parameters from the item's dimensions, naming each one through GetParameterName. A screen is
 * logged as the custom event "screen_view_m" with its name in "screen_name". An event is logged
 * under its own name.
 */
using Android.App;
using Android.OS;
using Firebase.Analytics;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Analytics
{
    class FirebaseEngine : Core.Infrastructure.Analytics.IEngine
    {
        private FirebaseAnalytics analytics;

        public FirebaseEngine()
        {
            // Taken once from the application context, so the engine needs no activity.
            analytics = FirebaseAnalytics.GetInstance(Application.Context);
        }

        public void Track(Core.Infrastructure.Analytics.Screen screen)
        {
            var bundle = new Bundle();

            bundle.PutString("screen_name", screen.Name);

            foreach (var (key, value) in screen.Dimensions.SelfOrEmpty())
            {
                var parameterName = key.GetParameterName();
                bundle.PutString(parameterName, value);
            }

            // Screens go out as a custom event rather than under their own names, so every screen
            // shares one event name.
            analytics.LogEvent("screen_view_m", bundle);
        }

        public void Track(Core.Infrastructure.Analytics.Event evt)
        {
            var bundle = new Bundle();

            foreach (var (key, value) in evt.Dimensions.SelfOrEmpty())
            {
                var parameterName = key.GetParameterName();
                bundle.PutString(parameterName, value);
            }

            analytics.LogEvent(evt.Name, bundle);
        }
    }
}
