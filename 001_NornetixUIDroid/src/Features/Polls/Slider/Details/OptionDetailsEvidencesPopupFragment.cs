/*
 * Shows one poll option's evidences and analytics as swipeable tabs beneath a popup toolbar whose
 * close button pops this fragment out and then runs OnClose. GetModelInstance returns whatever
 * SetOption stored, so the option should be set before the fragment builds its model. Each tab's
 * fragment comes from a factory, and the tabs are bound to the view model's Tabs.
 */
using System;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Polls;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Controls.ContentPopUps;
using Nornetix.UI.Droid.Helpers;
using static Nornetix.Core.Presentation.Polls.PollOptionViewModel;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details 
{
    public class OptionDetailsEvidencesPopupFragment : ReactiveFragment<PollOptionViewModel>, IPopUpFragment
    {
        private PollOptionViewModel option;

        public void SetOption(PollOptionViewModel option)
        {
            this.option = option;
        }

        public Fragment Self => this;

        /// <summary>
        /// Defaults to an empty action, so the close handler can call it even when no caller
        /// assigned one.
        /// </summary>
        public Action OnClose { get; set; } = () => { };

        public override PollOptionViewModel GetModelInstance() => option;

        /// <summary>
        /// BehaviorFor links the layout to the view model's Tabs, and Apply ties that link to this
        /// fragment's Subscriptions.
        /// </summary>
        public override Android.Views.View CreateView() => new GenericPredefinedTabsFragmentLayout<Tab>(this)
        {
            Background = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.White),
            SwipeEnabled = true,
            Header = new VerticalStackView
            {
                Spacing = 0.Dp(),
                Items = new[]
                {
                    // Show the header.
                    new PopupToolbarView(Context, "VOTE EVIDENCES").Make(x =>
                    {
                        // "Close" button.
                        x.Close.ObserveClick().Subscribe(_ => { this.PopOut(); OnClose(); }).InScopeOf(this.Subscriptions);
                    })
                }
            },
            Tabs = new ITabWithFragment<Tab>[]
            {
                // Tab with article details view in it...
                ITab<Tab>.New(Tab.Evidences, () =>
                {
                    var fragment = new OptionDetailsEvidencesFragment();
                    // Passes both the option's articles and the option view model itself to the
                    // evidences fragment.
                    fragment.SetOption(this.ViewModel.Articles, this.ViewModel);
                    return fragment;
                }),
                // The option's analytics, on this popup's option.
                ITab<Tab>.New(Tab.Analytics, () => new OptionDetailsAnalyticsPopupFragment()),
            }
        }.BehaviorFor(this.ViewModel.Tabs).Apply(Subscriptions);
    }
}
