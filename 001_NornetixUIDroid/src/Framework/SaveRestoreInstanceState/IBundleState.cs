using System;
using Android.OS;

namespace Nornetix.UI.Droid.Framework.SaveRestoreInstanceState;

/// <summary>
/// A view's saved and restored state, pushed as bundles to whoever subscribes.
/// </summary>
public interface IBundleState
{
    IObservable<Bundle> OnSave { get; }

    IObservable<Bundle> OnRestore { get; }
}
