using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Android.Content;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// An on/off switch whose state is CheckedState; a switch the user turns sets it, and a state set
/// on it turns the switch.
/// </summary>
public class SwitcherView : SwitchCompat
{
    public SwitcherView(Context context, CompositeDisposable subscriptions) : base(context)
    {
        CheckedState
            .Subscribe(isOn =>
            {
                if (Checked != isOn)
                    Checked = isOn;
            })
            .InScopeOf(subscriptions);

        void OnCheckedChange(object sender, CheckedChangeEventArgs e)
        {
            if (CheckedState.Value != e.IsChecked)
                CheckedState.OnNext(e.IsChecked);
        }

        CheckedChange += OnCheckedChange;
        subscriptions.Add(Disposable.Create(() => CheckedChange -= OnCheckedChange));
    }

    public BehaviorSubject<bool> CheckedState { get; } = new(false);

    public override void Toggle() => CheckedState.OnNext(!CheckedState.Value);
}
