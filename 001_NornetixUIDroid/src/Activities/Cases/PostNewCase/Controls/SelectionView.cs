/*
 * Builds one tappable text row per item of a select field's data source, once, at construction, so
 * later changes to the source add no rows. Each row subscribes to the field's value on its own and
 * restyles itself: the required-title style when its item equals the value, the optional-title
 * style otherwise. A tap on a row sets that row's item.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// The field's choices one under another; the chosen one is bold, and a tap chooses another.
/// </summary>
public class SelectionView<T> : VerticalStackView
{
    public SelectionView(Context context, SelectFieldViewModel<T> viewModel, CompositeDisposable subscriptions) : base(context)
    {
        // A null data source yields no rows.
        foreach (var item in viewModel.DataSource?.Items ?? Array.Empty<T>())
        {
            var row = new AppCompatTextView(context)
            {
                Text = item is ILocalizable localizable ? localizable.ToLocalizedString() : item?.ToString(),
                Gravity = GravityFlags.CenterVertical
            };
            row.SetMinimumHeight(44.Dp().Px);
            row.SetPadding(16.Dp().Px, 0, 16.Dp().Px, 0);
            InsertItem(row, ChildCount);

            // The static Equals handles nulls, so a null value matches no non-null item and every
            // row gets the optional style.
            viewModel.Value
                .Subscribe(value => row.ApplyStyle(Equals(value, item) ? FormItemStyle.RequiredFieldTitle : FormItemStyle.OptionalFieldTitle))
                .InScopeOf(subscriptions);
            // The loop variable is fresh on every pass, so each row sets its own item.
            row.ObserveClick()
                .Subscribe(_ => viewModel.Set(item))
                .InScopeOf(subscriptions);
        }
    }
}
