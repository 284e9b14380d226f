/*
 * Turns save and restore calls into Rx streams, so several subscribers can each write to or read
 * from the same bundle.
 */
using System;
using System.Reactive.Subjects;
using Android.OS;
using Android.Views;

namespace Nornetix.UI.Droid.Framework.SaveRestoreInstanceState;

public class ObservableInstanceState : InstanceState, IBundleState
{
    private readonly Subject<Bundle> onSave = new();
    private readonly Subject<Bundle> onRestore = new();

    public ObservableInstanceState(View view) : base(view)
    {
    }

    public IObservable<Bundle> OnSave => onSave;

    public IObservable<Bundle> OnRestore => onRestore;

    /// <summary>
    /// A Subject does not replay, so only subscribers present at the time of the call see the
    /// bundle.
    /// </summary>
    protected override void Save(Bundle bundle) => onSave.OnNext(bundle);

    protected override void Restore(Bundle bundle) => onRestore.OnNext(bundle);
}
