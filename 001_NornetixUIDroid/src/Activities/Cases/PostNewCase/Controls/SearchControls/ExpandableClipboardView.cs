/*
 * Stacks a content view, a clipboard view and a fixed-height bar vertically, and shows either the
 * content or the clipboard in the space they share. The constructor makes the bar's tap switch
 * between the two. BehaviorFor binds a multiselect view model so that the bar's count follows the
 * selection and its import button calls Confirm. All these subscriptions live in the scope the
 * caller passes in, so disposing that scope stops the switching and the counting.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

/// <summary>
/// Search results over a clipboard bar: the bar counts the selected items, a tap on it opens or
/// closes the list of them (in place of the results), and its import button confirms the
/// selection.
/// </summary>
public class ExpandableClipboardView<T> : LinearLayout
{
    private readonly View content;
    private readonly View clipboard;
    private readonly ClipboardView bar;

    public ExpandableClipboardView(Context context, View content, View clipboard, CompositeDisposable subscriptions) : base(context)
    {
        this.content = content;
        this.clipboard = clipboard;
        Orientation = Orientation.Vertical;

        // Content and clipboard both get height 0 with weight 1, and Expand always makes one of
        // them Gone, so the visible one takes all the space above the 48 dp bar.
        content.AddInto(this, x => x.WidthOfParent().Height(0.Dp()).Weight(1));
        clipboard.AddInto(this, x => x.WidthOfParent().Height(0.Dp()).Weight(1));
        bar = new ClipboardView(context);
        bar.AddInto(this, x => x.WidthOfParent().Height(48.Dp()));
        // Starts collapsed: results visible, clipboard gone, arrow up.
        Expand(false);

        // The switch reads the clipboard's current visibility, so the view itself holds the open
        // or closed state and no separate flag exists.
        bar.ObserveClick()
            .Subscribe(_ => Expand(clipboard.Visibility != ViewStates.Visible))
            .InScopeOf(subscriptions);
    }

    public BehaviorSet<MultiselectLifeSearchFieldViewModel<T>, ExpandableClipboardView<T>> BehaviorFor(MultiselectLifeSearchFieldViewModel<T> viewModel) =>
        new BehaviorSet<MultiselectLifeSearchFieldViewModel<T>, ExpandableClipboardView<T>>(viewModel, this)
            .With((vm, view, s) =>
            {
                // The count is the array's length; for example, three selected items show "3".
                vm.Selected
                    .Subscribe(items => view.bar.Count.Text = items.Length.ToString())
                    .InScopeOf(s);
                view.bar.ImportButton.ObserveClick()
                    .Subscribe(_ => vm.Confirm())
                    .InScopeOf(s);
            });

    private void Expand(bool expanded)
    {
        clipboard.Visibility = expanded ? ViewStates.Visible : ViewStates.Gone;
        content.Visibility = expanded ? ViewStates.Gone : ViewStates.Visible;
        if (expanded)
            bar.MakeArrowDown();
        else
            bar.MakeArrowUp();
    }
}
