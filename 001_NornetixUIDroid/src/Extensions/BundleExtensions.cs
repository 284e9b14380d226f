/*
 * Stores and reads navigation data in an Android Bundle under fixed string keys: serialized
 * view-model parameters, a flag telling readers to skip those parameters, and the name of a
 * fragment type. The setters and RemoveFragments do nothing on a null bundle and return the same
 * bundle, so calls can be chained. The parameter readers treat a null bundle as having no entry.
 */
using Android.OS;
using System;
using System.Collections.Generic;

namespace Nornetix.UI.Droid.Extensions
{
    public static class BundleExtensions
    {
        private const string ParametersKey = "viewmodel.parameters";
        private const string IgnoreParametersKey = "viewmodel.ignore.parameters";
        private const string FragmentTypeKey = "fragment.type";
        private const string FragmentsTag = "android:support:fragments";

        public static bool HasParameters(this Bundle bundle)
        {
            return bundle != null && bundle.ContainsKey(ParametersKey);
        }

        public static bool ShouldIgnoreParameters(this Bundle bundle)
        {
            // Only the presence of the key is tested, so the boolean stored by IgnoreParameters is
            // never read back.
            return bundle != null && bundle.ContainsKey(IgnoreParametersKey);
        }

        public static Bundle SetFragmentType(this Bundle bundle, Type fragmentType)
        {
            if (bundle != null)
            {
                // The assembly-qualified name is stored, so fragmentType must be non-null and a
                // reader gets the full name including the assembly.
                bundle.PutString(FragmentTypeKey, fragmentType.AssemblyQualifiedName);
            }

            return bundle;
        }

        public static Bundle SetParameters(this Bundle bundle, string serializedParameters)
        {
            if (bundle != null)
            {
                bundle.PutString(ParametersKey, serializedParameters);
            }

            return bundle;
        }

        public static Bundle IgnoreParameters(this Bundle bundle)
        {
            if (bundle != null)
            {
                bundle.PutBoolean(IgnoreParametersKey, true);
            }

            return bundle;
        }

        public static string GetRawParameters(this Bundle bundle)
        {
            if (bundle == null)
            {
                return null;
            }

            return bundle.GetString(ParametersKey);
        }

        public static string GetFragmentType(this Bundle bundle, bool throwIfEmpty = false)
        {
            // Unlike the other readers this does not check for null, so the bundle must be
            // non-null here.
            string fragmentName = bundle.GetString(FragmentTypeKey);
            // With throwIfEmpty left false, a missing entry comes back as null instead of raising.
            if (string.IsNullOrEmpty(fragmentName) && throwIfEmpty)
            {
                throw new InvalidOperationException("No fragment type defined. Ensure to call IntentExtensions.SetFragmentType first.");
            }

            return fragmentName;
        }

        public static Bundle RemoveFragments(this Bundle bundle)
        {
            if (bundle != null)
            {
                bundle.Remove(FragmentsTag);
            }

            return bundle;
        }
    }
}
