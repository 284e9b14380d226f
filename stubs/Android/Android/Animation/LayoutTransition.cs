// Stand-in of Android for this project: android.animation.LayoutTransition, the animations of a
// ViewGroup's changes (none run here), its listener and the kinds of change.
using Android.Views;

namespace Android.Animation
{
    public class LayoutTransition : Java.Lang.Object
    {
        readonly List<ITransitionListener> listeners = new();

        public const int ChangeAppearing = 0;
        public const int ChangeDisappearing = 1;
        public const int Appearing = 2;
        public const int Disappearing = 3;
        public const int Changing = 4;

        /// <summary>
        /// Listeners are stored but never called in this stub, unlike Android, which calls them as
        /// each transition starts and ends.
        /// </summary>
        public void AddTransitionListener(ITransitionListener listener) => listeners.Add(listener);

        public void RemoveTransitionListener(ITransitionListener listener) => listeners.Remove(listener);

        public void EnableTransitionType(LayoutTransitionType transitionType)
        {
        }

        public void DisableTransitionType(LayoutTransitionType transitionType)
        {
        }

        public void SetDuration(long duration)
        {
        }

        public interface ITransitionListener : Android.Runtime.IJavaObject
        {
            void StartTransition(LayoutTransition transition, ViewGroup container, View view, LayoutTransitionType transitionType);

            void EndTransition(LayoutTransition transition, ViewGroup container, View view, LayoutTransitionType transitionType);
        }
    }

    public enum LayoutTransitionType
    {
        ChangeAppearing = 0,
        ChangeDisappearing = 1,
        Appearing = 2,
        Disappearing = 3,
        Changing = 4
    }
}
