/*
 * Hosts the poll editor used when attaching a poll to a message. CreateView builds a scrollable,
 * 16dp side-margined stack holding a PollFormView bound to the view model's Poll, with its
 * activation status hidden, and keeps a reference to the form. OnViewCreated then uses that
 * reference to move focus into the form, so the two methods must run in that order.
 */
using Android.OS;
using Android.Views;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;

[NavigatableFragment(
    typeof(Core.Presentation.Cases.PostNewCase.AddPollViewModel),
    HostInActivity = true
)]
[KeepModelAlive]
public class AddPollFragment : ReactiveFragment<Core.Presentation.Cases.PostNewCase.AddPollViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();
    
    /// <summary>
    /// Set only inside CreateView via As(out ...), so it is null until CreateView has run.
    /// </summary>
    private PollFormView pollForm;
    
    public override View CreateView()
    {
        return new ScrollLayout
        {
            Item = new VerticalStackView
            {
                Spacing = 8.Dp(),
                Items = [
                    8.Dp().OfSpace(),
                    new PollFormView(Context, ViewModel.Poll, Subscriptions).As(out pollForm).Make(x => x.ActivationStatus.Visibility = ViewStates.Gone)
                ]
            }.WithFrame(x => x.WidthOfParent().HeightOfSelf().HorizontalMargin(16.Dp()))
        };
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        // Focus is requested after the base call, once the view returned by CreateView is attached
        // and the form exists.
        pollForm.SetFocus();
    }
}
