/*
 * Shows an attachment screen with an image picker bound to the view model's Image and a button
 * bound to its Attach, stacked 8dp apart. Both bindings are registered in the fragment's
 * Subscriptions, so they share the fragment's subscription lifetime.
 */
using Android.OS;
using Android.Views;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Images;

[NavigatableFragment(
    typeof(Core.Presentation.Messages.Chat.Reply.AddImageViewModel),
    HostInActivity = true
)]
[KeepModelAlive]
public class AddImageFragment : ReactiveFragment<Core.Presentation.Messages.Chat.Reply.AddImageViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();
    
    /// <summary>
    /// Rebuilds the whole view tree on each call, so every binding is tied to the view model
    /// instance current at that moment.
    /// </summary>
    public override View CreateView()
    {
        return new VerticalStackView
        {
            Spacing = 8.Dp(),
            Items = [
                new ImagePickerViewV2(Resource.Drawable.attach, this, Subscriptions)
                    .BindWith(ViewModel.Image, Subscriptions),
                new AndroidX.AppCompat.Widget.AppCompatButton(Context)
                    .BindWith(ViewModel.Attach, Subscriptions)
            ]
        };
    }
}
