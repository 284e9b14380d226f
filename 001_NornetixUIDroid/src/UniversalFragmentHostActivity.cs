/*
 * Hosts one fragment whose type name comes from the launching intent and creates it by reflection.
 * Parameters reach the fragment either by reference, through the shared clipboard, or as raw
 * strings in its arguments bundle. Activity results and permission answers are republished as
 * observable streams, so the fragment can react to picks it started on this activity.
 */
using System;
using System.Reactive.Subjects;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Fragment.App;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Services;
using Exception = System.Exception;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// Orientation, screen size and keyboard changes do not recreate the activity, so the fragment
    /// and both subjects last through them. Multiple launch mode lets several instances run, each
    /// with its own fragment.
    /// </summary>
    [Activity (Label = "UniversalFragmentHostActivity", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.Multiple, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class UniversalFragmentHostActivity : FragmentHostActivity, IReactiveActivity
    {
        /// <summary>
        /// A plain Subject does not replay, so subscribers see only results raised after they
        /// subscribe.
        /// </summary>
        private readonly Subject<IReactiveActivity.PickingResult> pickingResults = new();
        private readonly Subject<IReactiveActivity.GrantingPermissionsResult> grantingPermissionsResults = new();

        #region Overrides of FragmentHostActivity

        protected override Fragment CreateContent()
        {
            // With throwOnError set to true, GetType throws when the name cannot be resolved.
            var instance = Activator.CreateInstance(Type.GetType(Intent.GetFragmentType(true), true)) as Fragment;

            if (Intent.HasParametersByRef())
            {
                if (instance is IWithParametersByReference withParametersByReference)
                {
                    // The clipboard entry is looked up by the key carried in the intent.
                    withParametersByReference.SetParametersReference(ParametersClipboard.Instance.Extract(Intent.GetParametersByRef()));
                }
            }
            if (Intent.HasParameters() || Intent.GetModelType() != null)
            {
                // Existing arguments are extended, not replaced.
                var data = instance.Arguments ?? new Bundle();

                // The fragment later reads these two keys to build its view model, so renaming
                // them breaks that lookup. The model type goes also without parameters, for a
                // fragment showing several view models.
                if (Intent.HasParameters())
                {
                    data.PutString("viewmodel.parameters", Intent.GetRawParameters());
                }
                data.PutString("viewmodel.type", Intent.GetModelType());
                instance.Arguments = data;
            }

            return instance;
        }

        #endregion

        #region IReactiveActivity

        /// <summary>
        /// The hosted fragment's pickers start their picks on this activity and listen here for
        /// the results and the permission answers.
        /// </summary>
        public IObservable<IReactiveActivity.PickingResult> PickingResults => pickingResults;

        public IObservable<IReactiveActivity.GrantingPermissionsResult> GrantingPermissionsResults => grantingPermissionsResults;

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Every result is published unfiltered after base handling, and its request code is
            // carried along for matching.
            pickingResults.OnNext(new IReactiveActivity.PickingResult(requestCode, resultCode, data));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            grantingPermissionsResults.OnNext(new IReactiveActivity.GrantingPermissionsResult(requestCode, permissions, grantResults));
        }

        #endregion
    }
}
