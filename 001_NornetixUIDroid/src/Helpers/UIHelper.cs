/*
 * Builds form field views whose label is a description chosen by the caller. Each builder makes
 * the input control, binds it to its field view model and subscription set, and wraps it in
 * ViewWithCustomDescription with that text. The subscriptions passed in hold every binding made
 * here, so disposing them detaches the views from their view models.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// Form fields under a description the caller words (instead of the field's own title): a text
    /// input, a search picker showing the chosen item's logo, and a drop-down.
    /// </summary>
    public static class UIHelper
    {
        public static View CreateEditTextWithCustomDescription(Context context, FieldViewModel<string> viewModel, string description,
            FormItemStyle<LabelStyle> style, CompositeDisposable subscriptions)
        {
            // The text field keeps the field's usual behaviors except the red border on failed
            // validation and the title shown as a placeholder.
            var field = new FieldView(context)
                .SetStyle(style.Input)
                .BindWith(viewModel, subscriptions)
                .Make(x => x.SetContent(new EditTextFieldView(context)
                    .WithStyle(style.Input)
                    .BehaviorFor(viewModel)
                    .Without<MakeRedBorderIfValidationFailed>()
                    .Without<TitleAsPlaceholder>()
                    .Apply(subscriptions)));

            return new ViewWithCustomDescription(context, field, viewModel, style, subscriptions, description);
        }

        /// <summary>
        /// The logo of the chosen item (taken by logo from its value) shows beside the search field.
        /// </summary>
        public static View CreateSearchFieldViewWithCustomDescription<T>(Context context, LifeSearchFieldViewModel<AdapterToLocalizable<T>> viewModel,
            string description, Func<T, string> logo, FormItemStyle<LabelStyle> style, CompositeDisposable subscriptions)
        {
            // The logo and the search field share one horizontal row, and the row as a whole is
            // wrapped below.
            var row = new LinearLayout(context) { Orientation = Orientation.Horizontal };

            var logoView = new ImageView(context) { Visibility = ViewStates.Gone };
            // A fixed 32 dp square with 8 dp to its right, hidden until a value has a logo.
            logoView.AddInto(row, x => x.Width(32.Dp()).Height(32.Dp()).MarginRight(8.Dp()));

            // Width 0 with weight 1 lets the search field fill all of the row beside the logo.
            new SearchFieldView(context)
                .WithStyle(LabelWithPlaceholderStyle.Default)
                .BindWith(viewModel, subscriptions)
                .AddInto(row, x => x.Width(0.Dp()).HeightOfSelf().Weight(1));

            // Runs for each chosen value; the subscription ends when the subscriptions set is
            // disposed.
            viewModel.Value
                .Subscribe(value =>
                {
                    // No value, no logo function or an empty URL hides the logo; otherwise the
                    // logo is shown and the image is fetched from the URL.
                    var url = value == null ? null : logo?.Invoke(value.InitialValue);
                    logoView.Visibility = string.IsNullOrEmpty(url) ? ViewStates.Gone : ViewStates.Visible;
                    if (!string.IsNullOrEmpty(url))
                    {
                        logoView.GetImageBitmapFromUrl(url);
                    }
                })
                .InScopeOf(subscriptions);

            return new ViewWithCustomDescription(context, row, viewModel, style, subscriptions, description);
        }

        public static View CreateDropDownWithCustomDescription<T>(Context context, FragmentActivity activity, SelectFieldViewModel<T> viewModel,
            string description, FormItemStyle<LabelStyle> style, CompositeDisposable subscriptions)
        {
            // The drop-down is handed the activity's SupportFragmentManager when it is bound,
            // which is why the builder takes a FragmentActivity.
            var dropDown = new DropDownFieldView(context, LabelWithPlaceholderStyle.Default)
                .BindWith(viewModel, subscriptions, activity.SupportFragmentManager);

            return new ViewWithCustomDescription(context, dropDown, viewModel, style, subscriptions, description);
        }
    }
}
