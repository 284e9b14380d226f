/*
 * Builds the add-procedure dialog in code as a fragment bound to AddNewProcedureViewModel. A
 * ScreenLayout stacks three parts: a header whose close action calls the view model, a swipeable
 * two-tab body and a footer. The write and choose tabs share one style, the view model and the
 * subscription scope. The footer holds a save button and an add-another button, both bound to
 * view-model members. The selected tab index is pushed back into the view model's CurrentPage.
 * Bindings and subscriptions made here are registered with the fragment's Subscriptions.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles.StyleExtension;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.LinearLayoutExtensions;
using static Nornetix.UI.Droid.Helpers.DevicePointExtensions;
using Nornetix.Core.Infrastructure.Localization;
using System;
using AndroidX.Core.Content;
using Nornetix.Core.Presentation.Common;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.AppCompatButtonExtensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// Links the fragment to AddNewProcedureViewModel, the same type given as the base class's
    /// view-model parameter.
    /// </summary>
    [NavigatableFragment(typeof(AddNewProcedureViewModel))]
    public class AddNewProcedureFragment : BaseViewModelFragment2<AddNewProcedureViewModel>
    {

        /// <summary>
        /// The whole dialog is built in code rather than from a layout: header, swipeable tabs and
        /// a footer that saves, or saves and opens another procedure (AddOneMore).
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // One style instance is shared by both tabs and the save button, so they are drawn
            // alike.
            var style = ProcedureDetailsStyle.Default;

            // Header, body and footer are all set as properties of one layout; the lambda given to
            // the header calls ViewModel.Close only when the header triggers it, not while the
            // view is built.
            var view = new ScreenLayout(Context)
            {
                Background = new ColorDrawable(Color.White),
                Header = new DialogHeaderView(Context, Subscriptions, () => ViewModel.Close()) { Title = ViewModel.Title },
                Body = new PredefinedTabsLayout(Resource.Id.pageView, Context, Subscriptions, transition: false).Make(pages =>
                {
                    // Swiping between pages is enabled, while the animated transition is switched
                    // off in the constructor above.
                    pages.SwipeEnabled = true;
                    pages.HorizontalMargin = 16.Dp();
                    pages.SeparatorStyle = ViewStyle.Separator;
                    // Tab order matters: the index reported by CurrentTab is cast directly to
                    // Subtab, so Write and Choose must stay in the order of that enum's values.
                    pages.Tabs = new[]
                    {
                        ITab.New(Localizer.Localize("Write"), x => new ProcedureDetailsWriteTab(Context, style, ViewModel, Subscriptions, Activity.SupportFragmentManager)),
                        ITab.New(Localizer.Localize("Choose"), x => new ProcedureDetailsChooseTab(Context, style, ViewModel, Subscriptions, Activity.SupportFragmentManager)),
                    };

                    // Each tab change writes the new index to ViewModel.CurrentPage; InScopeOf
                    // registers the subscription with Subscriptions, the same scope passed to the
                    // tabs and button bindings.
                    pages.CurrentTab.Subscribe(current => ViewModel.CurrentPage = (ProcedureDetailsViewModel.Subtab)current).InScopeOf(Subscriptions);
                }),
                Footer = new VerticalStackView(Context)
                {
                    HorizontalMargin = 16.Dp(),
                    Items = new List<View>
                    {
                        new AppCompatButton(Context).ApplyStyle(style.Save).BindWith(ViewModel.SaveButton, Subscriptions),
                        new AppCompatButton(Context).ApplyStyle(ButtonStyle.Secondary).BindWith(ViewModel.AddOneMore, Subscriptions).BindWith(Localizer.Localize("Add one more procedure")),
                        16.Dp().OfSpace(Context),
                    },
                }
            };
            return view;
        }

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so this one has
        /// to stay.
        /// </summary>
        public AddNewProcedureFragment() : base() { }
    }
}
