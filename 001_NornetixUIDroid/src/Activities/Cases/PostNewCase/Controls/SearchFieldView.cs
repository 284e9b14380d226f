/*
 * A one-line label inside a FieldView that mirrors a life search field's value. BindWith applies
 * the common field binding, then restyles and re-texts the label on every value, and opens a new
 * LifeSearchDialog on each tap. BindHintWithTitle supplies the text shown while nothing is picked.
 * WithStyle supplies the content and placeholder styles; both style and hint are read each time a
 * value arrives.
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
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A form field showing the item picked by a life search (or its hint while none is); a tap opens
/// the search.
/// </summary>
public class SearchFieldView : FieldView
{
    private readonly AppCompatTextView label;
    /// <summary>
    /// Read on each value change, so a WithStyle call made after BindWith still applies to later
    /// values.
    /// </summary>
    private LabelWithPlaceholderStyle style = LabelWithPlaceholderStyle.Default;
    private string hint;

    public SearchFieldView(Context context) : base(context)
    {
        label = new AppCompatTextView(Context) { Gravity = GravityFlags.CenterVertical };
        label.SetPadding(8.Dp().Px, 0, 8.Dp().Px, 0);
        label.SetSingleLine(true);
        SetContent(label, x => x.WidthOfParent().Height(48.Dp()).Gravity(GravityFlags.CenterVertical));
    }

    public SearchFieldView WithStyle(LabelWithPlaceholderStyle style)
    {
        this.style = style;
        SetStyle(style);
        return this;
    }

    public SearchFieldView BindWith<T>(LifeSearchFieldViewModel<T> viewModel, CompositeDisposable subscriptions)
    {
        // The cast makes the FieldViewModel overload run instead of this generic method.
        BindWith((FieldViewModel)viewModel, subscriptions);
        viewModel.Value
            .Subscribe(value =>
            {
                // Null and the adapter's Undefined count as nothing picked; the label then shows
                // the hint in the placeholder title style.
                var picked = value is not null && (viewModel.Adapter == null || !Equals(value, viewModel.Adapter.Undefined));
                label.Text = picked ? (value is ILocalizable localizable ? localizable.ToLocalizedString() : value.ToString()) : hint;
                label.ApplyStyle(picked ? style.Content : style.Placeholder.Title);
                // Cleared after every styling, so the label never keeps a background of its own.
                label.Background = null;
            })
            .InScopeOf(subscriptions);

        this.ObserveClick()
            .Subscribe(_ => new LifeSearchDialog<T>(Context, Resource.Style.FullscreenDialog, viewModel).Show())
            .InScopeOf(subscriptions);
        return this;
    }

    public SearchFieldView BindHintWithTitle(FieldViewModel viewModel)
    {
        hint = viewModel.Title;
        // Fills only an empty label, so a picked value already shown stays; later empty values use
        // the stored hint.
        if (string.IsNullOrEmpty(label.Text))
            label.Text = hint;
        return this;
    }
}
