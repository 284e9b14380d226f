/*
 * Builds the procedure details screen in code as a white ScreenLayout. A dialog header's close
 * button calls the view model's Close, the body holds a swipeable Write tab and Choose tab, and
 * the footer stacks save, add-another and delete buttons. Both tabs and the save and delete
 * buttons share the default ProcedureDetailsStyle, and every binding and subscription goes into
 * the fragment's Subscriptions. The tab the user is on is pushed back into the view model as its
 * CurrentPage.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using System;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.AppCompatButtonExtensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// A procedure's details, written or chosen from the technique guides, as the add-procedure
    /// dialog shows them; the footer saves or deletes the procedure.
    /// </summary>
    [NavigatableFragment(typeof(ProcedureDetailsViewModel))]
    public class ProcedureDetailsFragment : BaseViewModelFragment2<ProcedureDetailsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var style = ProcedureDetailsStyle.Default;

            // The footer ends with an 8 dp blank view under the delete button; only the
            // add-another button gets its text here, through the localizer, while the save and
            // delete buttons get nothing beyond their bindings.
            return new ScreenLayout(Context)
            {
                Background = new ColorDrawable(Color.White),
                Header = new DialogHeaderView(Context, Subscriptions, () => ViewModel.Close()) { Title = GetString(Resource.String.procedure_details_title) },
                Body = new PredefinedTabsLayout(Resource.Id.pageView, Context, Subscriptions, transition: false).Make(pages =>
                {
                    pages.SwipeEnabled = true;
                    pages.HorizontalMargin = 16.Dp();
                    pages.SeparatorStyle = ViewStyle.Separator;
                    // The order of these tabs has to agree with ProcedureDetailsViewModel.Subtab,
                    // since the current tab value is cast straight to that enum below; reordering
                    // them would set the wrong page in the view model.
                    pages.Tabs = new[]
                    {
                        ITab.New(Localizer.Localize("Write"), x => new ProcedureDetailsWriteTab(Context, style, ViewModel, Subscriptions, Activity.SupportFragmentManager)),
                        ITab.New(Localizer.Localize("Choose"), x => new ProcedureDetailsChooseTab(Context, style, ViewModel, Subscriptions, Activity.SupportFragmentManager)),
                    };

                    // Each change of the selected tab updates CurrentPage, and the subscription
                    // ends with the fragment's Subscriptions.
                    pages.CurrentTab.Subscribe(current => ViewModel.CurrentPage = (ProcedureDetailsViewModel.Subtab)current).InScopeOf(Subscriptions);
                }),
                Footer = new VerticalStackView(Context)
                {
                    Spacing = 8.Dp(),
                    HorizontalMargin = 16.Dp(),
                    Items = new List<View>
                    {
                        new AppCompatButton(Context).ApplyStyle(style.Save).BindWith(ViewModel.SaveButton, Subscriptions),
                        new AppCompatButton(Context).ApplyStyle(ButtonStyle.Secondary).BindWith(ViewModel.AddOneMore, Subscriptions).BindWith(Localizer.Localize("Add one more procedure")),
                        new AppCompatButton(Context).ApplyStyle(style.Delete).BindWith(ViewModel.DeleteButton, Subscriptions),
                        8.Dp().OfSpace(Context),
                    },
                }
            };
        }
    }
}
