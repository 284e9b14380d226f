using System;
using System.Reactive;
using System.Reactive.Subjects;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.DatePickerControls;

/// <summary>
/// A view that closes the dialog it is shown in.
/// </summary>
public interface IDialogReference
{
    ViewDialogFragment Dialog { get; set; }
}

/// <summary>
/// A dialog showing one view; a view that is an IDialogReference gets the dialog to close it.
/// Dismissing tells when the dialog closes.
/// </summary>
public class ViewDialogFragment : DialogFragment
{
    private readonly View content;
    private readonly Subject<Unit> dismissing = new();

    public ViewDialogFragment(View content)
    {
        this.content = content;
        if (content is IDialogReference reference)
            reference.Dialog = this;
    }

    public IObservable<Unit> Dismissing => dismissing;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => content;

    public override void OnDismiss(Android.Content.IDialogInterface dialog)
    {
        dismissing.OnNext(Unit.Default);
        base.OnDismiss(dialog);
    }
}
