/*
 * Fixes ListOfStepsView to IStepViewModel items for the post-new-case flow and adds no behaviour
 * of its own. Every constructor forwards its arguments unchanged to the base view.
 */
using System;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Android.Content;
using Android.Util;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Controls.ListOfSteps
{
    public class PostNewCaseListOfStepsView : ListOfStepsView<IStepViewModel>
    {
        /// <summary>
        /// This constructor is used by the Android runtime to wrap an existing Java object.
        /// </summary>
        protected PostNewCaseListOfStepsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public PostNewCaseListOfStepsView(Context context) : base(context)
        {
        }

        public PostNewCaseListOfStepsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PostNewCaseListOfStepsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public PostNewCaseListOfStepsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// This constructor is for creating the view in code. When no values are passed, it uses a
        /// null style and a cell width of 87.
        /// </summary>
        public PostNewCaseListOfStepsView(
            Context context, IListOfStepsViewModel<IStepViewModel> vm, CompositeDisposable subscriptions,
            ListOfStepStyle style = null, float cellWidth = 87f) : base(context, vm, subscriptions, style, cellWidth)
        {
        }
    }
}
