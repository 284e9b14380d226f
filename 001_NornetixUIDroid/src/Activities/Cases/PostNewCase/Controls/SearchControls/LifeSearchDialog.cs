/*
 * A dialog hosting an inline search. OnCreate builds the query input and the results list on one
 * shared subscriptions scope, and Dismiss disposes that scope before closing. The input's
 * auto-back callback is Dismiss itself, so a pick both closes the dialog and ends every binding
 * the dialog made.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.OS;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// A search over the screen: the query input on top, the hits under it; picking a hit sets it on
/// the field and closes the dialog.
/// </summary>
public class LifeSearchDialog<T> : Android.App.Dialog
{
    private readonly LifeSearchFieldViewModel<T> reactiveSearch;
    /// <summary>
    /// Owned by the dialog: every binding made in OnCreate goes here and is released only in
    /// Dismiss.
    /// </summary>
    private readonly CompositeDisposable subscriptions = new();

    public LifeSearchDialog(Context context, int themeResId, LifeSearchFieldViewModel<T> reactiveSearch) : base(context, themeResId)
    {
        this.reactiveSearch = reactiveSearch;
    }

    /// <summary>
    /// Copied into the results view once, in OnCreate, so it has to be set before the dialog is
    /// created.
    /// </summary>
    public Func<IViewWithViewModel<T>> CreateItem { get; set; }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        var input = new InlineSearchFieldView(Context)
            .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
            .BindWith(reactiveSearch, subscriptions)
            .BindAutoBackWhenValueIsSet(reactiveSearch, subscriptions, Dismiss);
        SetContentView(new ScreenLayout(Context)
        {
            Header = input,
            Body = new ScrollLayout(Context)
            {
                Item = new InlineLifeSearchResultsView<T>(Context, reactiveSearch, subscriptions) { CreateItem = CreateItem }
            },
            WithoutFooter = true
        });
        // Focus goes to the input so typing can start at once.
        input.SetFocus();
    }

    public override void Dismiss()
    {
        // Disposed first, so no view model update reaches the input or the list while the dialog
        // closes.
        subscriptions.Dispose();
        base.Dismiss();
    }
}
