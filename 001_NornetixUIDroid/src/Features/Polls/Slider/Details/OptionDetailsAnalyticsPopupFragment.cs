/*
 * Shows a pop-up with vote analytics for one poll option. The view model is the option given
 * through SetOption or, failing that, one hosted by the parent fragment. CreateView stacks a
 * toolbar header, a white scrolling body with the analytics view and 16 dp of space, and an empty
 * footer.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Controls.ContentPopUps;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details;

public class OptionDetailsAnalyticsPopupFragment : ReactiveFragment<PollOptionViewModel>, IPopUpFragment
{
    /// <summary>
    /// Stays null until SetOption is called, which leaves GetModelInstance to fall back to the
    /// parent fragment.
    /// </summary>
    private PollOptionViewModel option;

    public void SetOption(PollOptionViewModel option)
    {
        this.option = option;
    }
    
    public AndroidX.Fragment.App.Fragment Self => this;

    /// <summary>
    /// Defaults to an empty action, so it can be invoked without a null check.
    /// </summary>
    public Action OnClose { get; set; } = () => { };

    /// <summary>
    /// An explicitly set option takes precedence over a parent hosting a PollOptionViewModel; with
    /// neither, this returns null.
    /// </summary>
    public override PollOptionViewModel GetModelInstance()
    {
        if (option != null)
        {
            return option;
        }

        if (ParentFragment is IViewModelHost<PollOptionViewModel> modelHost)
        {
            return modelHost.ViewModel;
        }

        return null;
    }

    public override Android.Views.View CreateView()
    {
        return new ScreenLayout
        {
            Header = new PopupToolbarView(Context, "VOTE ANALYTICS").BindWith(this, Subscriptions),
            
            Body = new ScrollLayout(Context)
            {
                Background = new ColorDrawable(Color.White),
                
                Item = new VerticalStackView(Context)
                {
                    Items = new Android.Views.View[]
                    {
                        new AnalyticsView(Context)
                            .BehaviorFor(ViewModel)
                            .Apply(Subscriptions),
                            
                        LinearLayoutExtensions.OfSpace(DevicePointExtensions.Dp(16), Context)
                    }
                }
            },
            
            Footer = new Nothing()
        };
    }
}
