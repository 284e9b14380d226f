/*
 * Stores a view model's type name and serialized parameters as strings in a fragment's argument
 * bundle under two fixed keys, creating the bundle when it is absent. The typed setters turn their
 * input into a string, then hand it to the raw setters, and CopyParametersFrom carries both keys
 * over from another fragment.
 */
using System;
using Nornetix.Core.Serialization;
using Serializer = Nornetix.Core.Serialization.Serializer;

namespace Nornetix.UI.Droid
{
	public static class FragmentViewModelParamsExtensions
	{
		const string ParametersKey = "viewmodel.parameters";
		const string TypeKey = "viewmodel.type";

		public static void SetParameters(this AndroidX.Fragment.App.Fragment fragment, object parameters)
		{
			var parametersRaw = Serializer.Current.Serialize(parameters);
			fragment.SetRawParameters(parametersRaw);
		}

		public static void SetRawParameters(this AndroidX.Fragment.App.Fragment fragment, string data)
		{
			// An existing bundle is reused so its other keys survive; a new one is assigned only
			// when Arguments is null.
			var arguments = fragment.Arguments ?? (fragment.Arguments = new Android.OS.Bundle());
			arguments.PutString(ParametersKey, data);
		}

		public static void SetModelType(this AndroidX.Fragment.App.Fragment fragment, Type type)
		{
			fragment.SetRawModelType(type.AssemblyQualifiedName);
		}

		public static void SetRawModelType(this AndroidX.Fragment.App.Fragment fragment, string typeName)
		{
			var arguments = fragment.Arguments ?? (fragment.Arguments = new Android.OS.Bundle());
			arguments.PutString(TypeKey, typeName);
		}

		public static void CopyParametersFrom(this AndroidX.Fragment.App.Fragment fragment, AndroidX.Fragment.App.Fragment source)
		{
			void CopyStringKey(Android.OS.Bundle dest, Android.OS.Bundle d, string key)
			{
				// Keys missing from the source are skipped, so whatever the destination already
				// holds under that key is kept.
				if (d.ContainsKey(key))
				{
					var value = d.GetString(key);
					dest.PutString(key, value);
				}
			}

			var sourceData = source.Arguments;
			// Without source arguments the method returns before creating a bundle on the target.
			if (sourceData == null) return;

			fragment.Arguments ??= new Android.OS.Bundle();

			CopyStringKey(fragment.Arguments, sourceData, TypeKey);
			CopyStringKey(fragment.Arguments, sourceData, ParametersKey);
		}
	}
}
