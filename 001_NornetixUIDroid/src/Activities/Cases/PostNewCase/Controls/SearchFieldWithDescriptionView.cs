/*
 * Stacks a field description above a search field in one vertical column. Both children read from
 * the same view model, and their subscriptions are added to the shared subscriptions collection
 * owned by the caller. The passed style is applied only to the description.
 */
using System.Reactive.Disposables;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public class SearchFieldWithDescriptionView<T> : LinearLayout
    {
        public SearchFieldWithDescriptionView(Context context, LifeSearchFieldViewModel<T> vm, FormItemStyle<LabelStyle> style, CompositeDisposable subscriptions) : base(context)
        {
            Orientation = Orientation.Vertical;
            // The description is added first so it sits at the top of the vertical column and
            // spans the full width.
            new FieldDescriptionView(context, vm, subscriptions)
                .WithStyle(style)
                .AddInto(this, x => x.WidthOfParent().HeightOfSelf());

            // The search field always uses the default placeholder style rather than the caller's
            // style, and sits 11dp below the description.
            new SearchFieldView(context)
                .WithStyle(LabelWithPlaceholderStyle.Default)
                .BindWith(vm, subscriptions)
                .AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginTop(11.Dp()));
        }
    }
}
