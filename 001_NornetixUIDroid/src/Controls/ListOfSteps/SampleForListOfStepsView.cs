/*
 * Fixes ListOfStepsView to PredefinedStepItemViewModel items for the sample activity. Unlike
 * PostNewCaseListOfStepsView, it has no constructor that takes a view model, so it is inflated
 * from XML and set up afterwards through Initialize.
 */
using System;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Common.ListOfSteps.Sample;
using Android.Content;
using Android.Util;

namespace Nornetix.UI.Droid.Controls.ListOfSteps
{
    public class SampleForListOfStepsView : ListOfStepsView<PredefinedStepItemViewModel>
    {
        /// <summary>
        /// This constructor is used by the Android runtime to wrap an existing Java object.
        /// </summary>
        protected SampleForListOfStepsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SampleForListOfStepsView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Layout inflation calls this constructor when the view is declared in XML, as in the
        /// sample activity's layout.
        /// </summary>
        public SampleForListOfStepsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SampleForListOfStepsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SampleForListOfStepsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }
    }
}
