/*
 * Hosts another fragment inside a dialog; the hosted fragment's type and parameters are stored in
 * this fragment's Arguments bundle. Callers set the type with SetHostedFragmentType and the
 * parameters with SetParameters or SetRawParameters before the dialog is shown. On first creation,
 * OnCreate builds the hosted fragment by reflection and places it in containerLayout through
 * ChildFragmentManager. Parameters that are IPassByReference are not serialized: they are held in
 * ParametersReference and handed to a hosted fragment that implements IWithParametersByReference.
 */
using System;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Nornetix.Core;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Services;
using Serializer = Nornetix.Core.Serialization.Serializer;

namespace Nornetix.UI.Droid
{
    public class FragmentHostDialogFragment : BaseDialogFragment
    {
        public override string FragmentTag { get; } = "FragmentHostDialogFragment";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // On recreation from saved state the child fragment manager restores the hosted
            // fragment itself, so adding it again would place a second copy in the container.
            if (savedInstanceState == null)
            {
                var hostedFragment = CreateContent();

                if (hostedFragment != null)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.containerLayout, hostedFragment, null)
                        .SetReorderingAllowed(true)
                        .Commit();
                }
            }
        }

        /// <summary>
        /// Each setter writes back to Arguments, so the first call creates the bundle and later
        /// calls add to it.
        /// </summary>
        private Bundle CurrentBundle => Arguments ?? new Bundle();

        public void SetHostedFragmentType(Type fragmentType)
        {
            Arguments = CurrentBundle.SetFragmentType(fragmentType);
        }

        public void IgnoreParameters()
        {
            Arguments = CurrentBundle.IgnoreParameters();
        }

        public void SetParameters(object parameters)
        {
            // The object is kept in memory as is, and the bundle records only the ignore flag, so
            // the hosted view model will not look for serialized parameters.
            if (parameters is IPassByReference)
            {
                ParametersReference = parameters;
                IgnoreParameters();

                return;
            }
            else
            {
                // Any other value is turned into a string by Serializer.Current and stored in the
                // bundle.
                var data = Serializer.Current.Serialize(parameters);
                SetRawParameters(data);
            }
        }

        /// <summary>
        /// Held only on this instance and never placed in Arguments, so it is not part of the saved
        /// bundle.
        /// </summary>
        public object ParametersReference { get; set; }

        public void SetRawParameters(string data) 
        {
            Arguments = CurrentBundle.SetParameters(data);
        }

        private AndroidX.Fragment.App.Fragment CreateContent()
        {
            var args = Arguments;
            // Type.GetType with true throws if the stored name cannot be resolved.
            // Activator.CreateInstance needs a public parameterless constructor on that type.
            var fragmentType = args.GetFragmentType(true);
            var instance = Activator.CreateInstance(Type.GetType(fragmentType, true)) as AndroidX.Fragment.App.Fragment;

            if (ParametersReference != null)
            {
                if (instance is IWithParametersByReference withReferenceInstance)
                {
                    withReferenceInstance.SetParametersReference(ParametersReference);
                }
            }
            
            // The raw parameter string is copied into the hosted fragment's own Arguments, and any
            // bundle it already had is kept.
            if (args.HasParameters())
            {
                var dialogFragmentArgs = instance.Arguments ?? new Bundle();

                dialogFragmentArgs.SetParameters(args.GetRawParameters());
                instance.Arguments = dialogFragmentArgs;
            }

            return instance;
        }
    }
}
