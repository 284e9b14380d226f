/*
 * Builds the procedure-details form in which the technique is found by search, as a composite
 * layout of two items. The first is a vertical stack with a spacer, an inline search field bound
 * to the view model's TechniqueId, and a date picker bound to DateOfProcedure. The second is an
 * overlay placed below the search field. It lists search results for the same TechniqueId, takes
 * its input from that field, and has a white background. Every binding adds its subscriptions to
 * the CompositeDisposable the caller passes in, so disposing it ends them.
 */
using Android.Content;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Helpers;
using System.Collections.Generic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using AndroidX.Fragment.App;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    public class ProcedureDetailsChooseTab : CompositeLayout
    {
        public ProcedureDetailsChooseTab(Context context, ProcedureDetailsStyle style, ProcedureDetailsViewModel viewModel, CompositeDisposable subscriptions, FragmentManager fragmentManager) : base( context)
        {
            // The search field is captured with As(out var technique) while the stack is built.
            // The overlay that follows can then anchor Below it and bind to its input. Array
            // elements are evaluated in order, so the stack must stay before the overlay for
            // technique to be assigned when the overlay reads it.
            Items = new IComposition[]
            {
                new VStack
                {
                    Spacing = 8.Dp(),
                    Items = new List<Android.Views.View>
                    {
                        Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                        new InlineSearchFieldView( Context).WithStyle(style.TechniqueId).BindWith(viewModel.TechniqueId, subscriptions).As( out var technique)!,
                        new DatePickerFieldView(Context, style.Date).BindWith(viewModel.DateOfProcedure, subscriptions, fragmentManager)
                    }
                },
                new Overlay
                {
                    Below = technique,
                    Item = new InlineLifeSearchResultsView
                    <Core.Presentation.Cases.PostNewCase.TechniqueGuideReferenceViewModel>(
                        Context,
                        viewModel.TechniqueId,
                        subscriptions).BindWithInput(technique, subscriptions as CompositeDisposable).Make(x => ((Android.Views.View)x).Background = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.White))
                }
            };
        }
    }
}
