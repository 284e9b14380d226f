using System.Reactive.Disposables;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Images;

/// <summary>
/// The image picker of a screen hosted in a fragment: picks are started on the fragment's
/// activity, which reports their results; the icon names the drawable of the attachment kind.
/// </summary>
public class ImagePickerViewV2 : ImagePickerView
{
    public ImagePickerViewV2(int icon, Fragment host, CompositeDisposable subscriptions)
        : base(
            (AppCompatActivity)host.Activity,
            ((IReactiveActivity)host.Activity).PickingResults,
            ((IReactiveActivity)host.Activity).GrantingPermissionsResults,
            subscriptions)
    {
        Icon = icon;
    }

    /// <summary>
    /// The drawable resource of the picker's icon.
    /// </summary>
    public int Icon { get; }
}
