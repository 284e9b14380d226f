/*
 * Fluent helpers for building Android view trees in code: wrapping a view in a new frame or
 * relative layout with given layout parameters, binding or setting visibility, and changing one
 * padding side. The wrap methods return the new container, not the view, so the caller must add
 * that container to its own parent. The visibility methods return the view they were given for
 * chaining, while the padding setters return nothing.
 */
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Creates a frame in the view's context whose only child is sized with WidthOfSelf and the
        /// given height.
        /// </summary>
        public static FrameLayout WithHeight<T>(this T self, DevicePoint height) where T : View
        {
            var frame = new FrameLayout(self.Context);
            self.AddInto(frame, y => y.WidthOfSelf().Height(height));
            return frame;
        }

        public static FrameLayout WithFrame<T>(this T self, Func<FrameLayoutParameters.IFrameLayoutWidth, FrameLayoutParameters> parameters)
            where T : View
        {
            var frame = new FrameLayout(self.Context);
            self.AddInto(frame, parameters);
            return frame;
        }

        public static RelativeLayout WithRelativeFrame<T>(this T self, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters> parameters)
            where T : View
        {
            var frame = new RelativeLayout(self.Context);
            self.AddInto(frame, parameters);
            return frame;
        }

        public static View BindVisibility(this View self, IObservable<bool> visibility,
            CompositeDisposable subscriptions = null)
        {
            // The given set, or null, is passed through ReactiveContext.SelfOrFromContext to
            // choose the scope the binding lives in.
            new BindVisibility().Apply(visibility, self, ReactiveContext.SelfOrFromContext(subscriptions));

            return self;
        }

        /// <summary>
        /// False hides with Gone, not Invisible, so the view frees its layout space; the condition
        /// is checked once and not observed.
        /// </summary>
        public static T VisibleIf<T>(this T view, bool condition) where T : View
        {
            view.Visibility = condition ? ViewStates.Visible : ViewStates.Gone;
            return view;
        }

        public static T Hide<T>(this T view) where T : View
        {
            view.Visibility = ViewStates.Gone;
            return view;
        }

        public static T Show<T>(this T view) where T : View
        {
            view.Visibility = ViewStates.Visible;
            return view;
        }

        /// <summary>
        /// Sets the right padding, keeping the other three.
        /// </summary>
        public static void SetPaddingRight(this View view, int right)
        {
            // Values are in pixels, as View.SetPadding takes them.
            view.SetPadding(view.PaddingLeft, view.PaddingTop, right, view.PaddingBottom);
        }

        /// <summary>
        /// Sets the bottom padding, keeping the other three.
        /// </summary>
        public static void SetPaddingBottom(this View view, int bottom)
        {
            view.SetPadding(view.PaddingLeft, view.PaddingTop, view.PaddingRight, bottom);
        }
    }
}
