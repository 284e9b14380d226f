/*
 * Reads and writes the extras that a host activity's intent carries for the screen it opens. Types
 * are stored by their assembly-qualified name, which identifies a type across assemblies.
 * Parameters travel either as a serialized string or as whatever ParametersClipboard.Put returns
 * for the object. Every setter returns the intent so that calls can be chained.
 */
using System;
using Android.Content;
using Nornetix.UI.Droid.Services;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// What a host activity's intent carries for the screen it hosts: the fragment type, the view
    /// model type and its parameters, serialized or by reference (through ParametersClipboard).
    /// Keys as in BundleExtensions.
    /// </summary>
    public static class IntentExtensions
    {
        /// <summary>
        /// Serialized and by-reference parameters use separate keys, so both can sit on the same
        /// intent without overwriting each other.
        /// </summary>
        private const string ParametersKey = "viewmodel.parameters";
        private const string ParametersByRefKey = "viewmodel.parameters.reference";
        private const string ModelTypeKey = "viewmodel.type";
        private const string FragmentTypeKey = "fragment.type";

        public static Intent SetFragmentType(this Intent intent, Type fragmentType)
        {
            return intent.PutExtra(FragmentTypeKey, fragmentType.AssemblyQualifiedName);
        }

        /// <summary>
        /// Without throwIfEmpty, a missing or empty extra is returned as read, which is null or
        /// empty.
        /// </summary>
        public static string GetFragmentType(this Intent intent, bool throwIfEmpty = false)
        {
            var fragmentName = intent.GetStringExtra(FragmentTypeKey);
            if (string.IsNullOrEmpty(fragmentName) && throwIfEmpty)
            {
                throw new InvalidOperationException("No fragment type defined. Ensure to call IntentExtensions.SetFragmentType first.");
            }

            return fragmentName;
        }

        public static Intent SetModelType(this Intent intent, Type modelType)
        {
            return intent.PutExtra(ModelTypeKey, modelType.AssemblyQualifiedName);
        }

        public static string GetModelType(this Intent intent) => intent.GetStringExtra(ModelTypeKey);

        public static Intent SetParameters(this Intent intent, string serializedParameters)
        {
            return intent.PutExtra(ParametersKey, serializedParameters);
        }

        /// <summary>
        /// These checks accept a null intent and give false, but the fragment and model type
        /// readers call the intent directly.
        /// </summary>
        public static bool HasParameters(this Intent intent) => intent != null && intent.HasExtra(ParametersKey);

        public static string GetRawParameters(this Intent intent) => intent?.GetStringExtra(ParametersKey);

        public static Intent SetParametersByRef(this Intent intent, object parameters)
        {
            // The object itself stays with ParametersClipboard; the intent carries only the result
            // of Put.
            return intent.PutExtra(ParametersByRefKey, ParametersClipboard.Instance.Put(parameters));
        }

        public static bool HasParametersByRef(this Intent intent) => intent != null && intent.HasExtra(ParametersByRefKey);

        /// <summary>
        /// Returns the stored reference string, not the object.
        /// </summary>
        public static string GetParametersByRef(this Intent intent) => intent.GetStringExtra(ParametersByRefKey);
    }
}
