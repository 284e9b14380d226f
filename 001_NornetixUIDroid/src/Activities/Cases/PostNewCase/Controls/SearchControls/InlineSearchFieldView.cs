/*
 * An edit text that drives a life search view model. BindWith starts a search on every text
 * change. Unless DoNotDisplayResultInSearchField was called before binding, it also writes the
 * picked value's text back into the input. The showingResult flag marks that write, so the
 * TextChanged it raises does not start a search for the picked item's own label.
 * BindAutoBackWhenValueIsSet runs a callback on each later pick.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Text;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// The query input of a life search: each change of the text searches again; the picked item's
/// text shows in it unless DoNotDisplayResultInSearchField.
/// </summary>
public class InlineSearchFieldView : AppCompatEditText
{
    /// <summary>
    /// Read only inside BindWith, so DoNotDisplayResultInSearchField must be called before it.
    /// </summary>
    private bool displayResult = true;
    private bool showingResult;

    public InlineSearchFieldView(Context context) : base(context.SelfOrCurrent())
    {
        SetSingleLine(true);
        SetPadding(16.Dp().Px, 8.Dp().Px, 16.Dp().Px, 8.Dp().Px);
        SetMinimumHeight(44.Dp().Px);
    }

    public InlineSearchFieldView WithStyle(TextEditWithSimplePlaceholderStyle style)
    {
        this.ApplyStyle((Core.Presentation.Common.Styles.ViewStyle)style);
        SetTextColor(style.Content.TextColor.AndroidColor());
        SetTextSize(Android.Util.ComplexUnitType.Dip, style.Content.FontSize);
        SetHintTextColor(style.Placeholder.TextColor.AndroidColor());
        return this;
    }

    public InlineSearchFieldView DoNotDisplayResultInSearchField()
    {
        displayResult = false;
        return this;
    }

    public InlineSearchFieldView BindWith<T>(LifeSearchFieldViewModel<T> viewModel, CompositeDisposable subscriptions)
    {
        // A hint set earlier is kept; the title is only a fallback.
        Hint ??= viewModel.Title;

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The value returned by Search is discarded and not awaited.
            if (!showingResult)
                _ = viewModel.Search(Text);
        }

        TextChanged += OnTextChanged;
        subscriptions.Add(Disposable.Create(() => TextChanged -= OnTextChanged));

        if (displayResult)
        {
            // Skip(1) drops the first value Value emits, so a value present at bind time is not
            // written. After that, null values and the adapter's Undefined are ignored.
            viewModel.Value
                .Skip(1)
                .Where(value => value is not null && (viewModel.Adapter == null || !Equals(value, viewModel.Adapter.Undefined)))
                .Subscribe(value =>
                {
                    // Set and reset around the assignment because TextChanged fires synchronously
                    // inside the Text setter; while it is true, the handler starts no search.
                    showingResult = true;
                    Text = value is ILocalizable localizable ? localizable.ToLocalizedString() : value.ToString();
                    showingResult = false;
                })
                .InScopeOf(subscriptions);
        }

        return this;
    }

    /// <summary>
    /// Goes back (closes the search) once an item is picked.
    /// </summary>
    public InlineSearchFieldView BindAutoBackWhenValueIsSet<T>(LifeSearchFieldViewModel<T> viewModel, CompositeDisposable subscriptions, Action back)
    {
        // Uses the same filter as the display, so neither the first emission nor a null or
        // Undefined value triggers back.
        viewModel.Value
            .Skip(1)
            .Where(value => value is not null && (viewModel.Adapter == null || !Equals(value, viewModel.Adapter.Undefined)))
            .Subscribe(_ => back())
            .InScopeOf(subscriptions);
        return this;
    }

    public void SetFocus()
    {
        RequestFocus();
    }
}
