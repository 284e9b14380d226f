using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A label showing a field's chosen value, or the field's title in the placeholder style while
/// nothing is chosen.
/// </summary>
public class LabelWithPlaceholderView : AppCompatTextView
{
    private LabelWithPlaceholderStyle style = LabelWithPlaceholderStyle.Default;
    private bool withHint = true;
    private string placeholder;

    public LabelWithPlaceholderView(Context context) : base(context.SelfOrCurrent())
    {
        Gravity = GravityFlags.CenterVertical;
        SetPadding(8.Dp().Px, 0, 8.Dp().Px, 0);
        SetSingleLine(true);
    }

    public LabelWithPlaceholderView WithStyle(LabelWithPlaceholderStyle style)
    {
        this.style = style;
        return this;
    }

    /// <summary>
    /// Shows nothing while no value is chosen.
    /// </summary>
    public LabelWithPlaceholderView NoHint()
    {
        withHint = false;
        return this;
    }

    /// <summary>
    /// Shows the chosen date; a tap opens a date picker whose choice is set on the field.
    /// </summary>
    public LabelWithPlaceholderView BindWith(FieldViewModel<DateTime?> viewModel, CompositeDisposable subscriptions, FragmentManager fragmentManager)
    {
        placeholder = viewModel.Title;
        viewModel.Value
            .Subscribe(date => Show(date?.ToShortDateString()))
            .InScopeOf(subscriptions);

        this.ObserveClick()
            .Where(_ => viewModel.CurrentEnabled)
            .Subscribe(_ =>
            {
                var date = viewModel.CurrentValue ?? DateTime.Today;
                new DatePickerDialog(Context, (s, e) =>
                {
                    viewModel.Set(e.Date);
                    viewModel.ValidateManually();
                }, date.Year, date.Month - 1, date.Day).Show();
            })
            .InScopeOf(subscriptions);
        return this;
    }

    /// <summary>
    /// Shows the chosen item (its localized text where it has one); the data source's undefined
    /// item counts as nothing chosen. The choosing itself is the drop-down's.
    /// </summary>
    public LabelWithPlaceholderView BindWith<T>(SelectFieldViewModel<T> viewModel, CompositeDisposable subscriptions, FragmentManager fragmentManager)
    {
        placeholder = viewModel.Title;
        viewModel.Value
            .Subscribe(item =>
            {
                if (item is null || (viewModel.DataSource != null && Equals(item, viewModel.DataSource.Undefined)))
                    Show(null);
                else
                    Show(item is ILocalizable localizable ? localizable.ToLocalizedString() : item.ToString());
            })
            .InScopeOf(subscriptions);
        return this;
    }

    private void Show(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            Text = withHint ? placeholder : string.Empty;
            this.ApplyStyle(style.Placeholder.Title);
        }
        else
        {
            Text = value;
            this.ApplyStyle(style.Content);
        }

        Background = null;
    }
}
