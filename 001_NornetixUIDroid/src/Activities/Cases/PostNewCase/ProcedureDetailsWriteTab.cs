/*
 * Builds the procedure-details form in which the procedure is described as free text. It is a
 * vertical stack spaced 8 dp, with a leading 8 dp spacer, a multiline Description field limited to
 * 250 characters, and a date picker bound to DateOfProcedure. Bindings go into the caller's
 * CompositeDisposable, and the date picker uses the supplied FragmentManager.
 */
using Android.Content;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Helpers;
using System.Collections.Generic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using AndroidX.Fragment.App;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    public class ProcedureDetailsWriteTab : VerticalStackView
    {
        public ProcedureDetailsWriteTab(Context context, ProcedureDetailsStyle style, ProcedureDetailsViewModel viewModel, CompositeDisposable subscriptions, FragmentManager fragmentManager) : base( context)
        {
            Spacing = 8.Dp();
            // The list order is the order the controls appear, top to bottom.
            Items = new List<Android.Views.View>
            {
                Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), Context),
                new EditTextMultilineView(Context, maxLength: 250).WithStyle(style.Description).BehaviorFor(viewModel.Description).Apply(subscriptions),
                new DatePickerFieldView(Context, style.Date)
                    .BindWith(viewModel.DateOfProcedure, subscriptions, fragmentManager)
            };
        }
    }
}
