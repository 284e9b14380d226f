/*
 * Builds a row of equal-width text segments from a select field's data source. BehaviorFor returns
 * a behavior set whose callback clears the row and makes one segment per item; each segment
 * follows the view model's value to pick its look and sets that value when tapped. The style is
 * stored on the view and read on every value change.
 */
using System;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase;

/// <summary>
/// A segmented control: the field's choices side by side, sharing the width; the chosen one takes
/// the style's Selected look, the others its Normal look, and a tap chooses another.
/// </summary>
public class HorizontalSelectionView : EquallyDistributedHorizontalStackView
{
    private SelectableItemStyle<LabelStyle> style = new();

    public HorizontalSelectionView(Context? context = null, DevicePoint horizontalMargin = default)
        : base(context.SelfOrCurrent())
    {
        HorizontalMargin = horizontalMargin;
    }

    public HorizontalSelectionView ApplyStyle(SelectableItemStyle<LabelStyle> style)
    {
        // A null style falls back to a new default, so view.style itself is never null.
        this.style = style ?? new();
        return this;
    }

    public BehaviorSet<SelectFieldViewModel<T>, HorizontalSelectionView> BehaviorFor<T>(SelectFieldViewModel<T> viewModel)
    {
        return new BehaviorSet<SelectFieldViewModel<T>, HorizontalSelectionView>(viewModel, this)
            .With((vm, view, subscriptions) =>
            {
                // Old segments are dropped first, so running the callback again does not add
                // duplicates; a null DataSource leaves the row empty.
                view.RemoveAllViews();
                foreach (var item in vm.DataSource?.Items ?? Array.Empty<T>())
                {
                    // Localizable items show their localized text, other items use ToString, and a
                    // null item gives a null text.
                    var segment = new AppCompatTextView(view.Context)
                    {
                        Text = item is ILocalizable localizable ? localizable.ToLocalizedString() : item?.ToString(),
                        Gravity = GravityFlags.Center
                    };
                    segment.SetMinimumHeight(32.Dp().Px);
                    view.InsertItem(segment, view.ChildCount);

                    vm.Value
                        .Subscribe(value =>
                        {
                            // Equals is the static object.Equals, so two nulls match and value
                            // types compare by value. The style is read at each change, so
                            // ApplyStyle called after binding takes effect on the next value.
                            segment.Selected = Equals(value, item);
                            segment.ApplyStyle(segment.Selected ? view.style.Selected : view.style.Normal);
                        })
                        .InScopeOf(subscriptions);
                    segment.ObserveClick()
                        .Subscribe(_ => vm.Set(item))
                        .InScopeOf(subscriptions);
                }
            });
    }
}
