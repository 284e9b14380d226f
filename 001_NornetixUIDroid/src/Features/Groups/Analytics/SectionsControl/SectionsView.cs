/*
 * Lays out the nodes of the items' tree as direct children of one vertical column, and keeps their
 * visibility in step with each header's collapsed flag. Show runs whenever IsReady turns true and
 * on Refresh. It re-adds every node's view, rebuilds the header tap subscriptions under a fresh
 * disposable, and copies the remembered collapsed flags onto the header nodes. Toggle flips one
 * flag, and UpdateVisibility then walks the whole tree to set each view to Visible or Gone and to
 * update the indicators. The collapsed map is the only state that survives each rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl
{
    /// <summary>
    /// Shows section items (ISectionItems) as one scrolling column, in the order of their tree. A
    /// tap on a section's header collapses or expands it: its rows hide or show, its IfCollapsed
    /// rows do the opposite, and an ICollapseIndicatorView in the header follows. Each time the
    /// items become ready, and on Refresh, the rows are laid out again; collapsed sections stay
    /// collapsed.
    /// </summary>
    public class SectionsView : ScrollView
    {
        private readonly ISectionItems items;
        private readonly LinearLayout content;
        /// <summary>
        /// Keyed by header view rather than by node, so a flag survives a rebuild as long as the
        /// tree hands back the same view objects; a header with no entry counts as expanded.
        /// </summary>
        private readonly Dictionary<View, bool> collapsed = new();
        /// <summary>
        /// Holds only the header subscriptions of the latest Show; assigning a new disposable
        /// disposes the previous set, so headers from an older layout stop toggling.
        /// </summary>
        private readonly SerialDisposable headerClicks = new();

        public SectionsView(Context context, ISectionItems items, CompositeDisposable scope)
            : base(context.SelfOrCurrent())
        {
            this.items = items;
            content = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            AddView(content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            headerClicks.InScopeOf(scope);
            // Only true values trigger a layout; a false from IsReady leaves the current rows in
            // place.
            items.IsReady
                .Where(ready => ready)
                .Subscribe(_ => Show())
                .InScopeOf(scope);
        }

        /// <summary>
        /// Makes the rows from their view models again and lays them out.
        /// </summary>
        public void Refresh()
        {
            items.Reload();
            Show();
        }

        private void Show()
        {
            var tree = items.Tree;
            var clicks = new CompositeDisposable();
            headerClicks.Disposable = clicks;

            content.RemoveAllViews();
            foreach (var node in tree.Descendants())
            {
                var view = node.GetData<View>()!;
                (view.Parent as ViewGroup)?.RemoveView(view);
                var parameters = view.LayoutParameters;
                // Only width and height carry over from the view's own layout parameters; a view
                // with none fills the width and wraps its height.
                content.AddView(view, parameters == null
                    ? new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                    : new LinearLayout.LayoutParams(parameters.Width, parameters.Height));

                if (node.NodeType == SectionNodeType.Header)
                {
                    // Restores what the user left, so a header whose view was collapsed before the
                    // rebuild starts out collapsed again.
                    node.Expanded = !IsCollapsed(view);
                    var header = node;
                    view.ObserveClick()
                        .Subscribe(_ => Toggle(tree, header))
                        .InScopeOf(clicks);
                }
            }

            UpdateVisibility(tree);
        }

        private void Toggle(Tree tree, Node header)
        {
            var view = header.GetData<View>()!;
            // Example: the first tap finds no entry, so IsCollapsed is false and the entry becomes
            // true; a second tap sets it back to false.
            collapsed[view] = !IsCollapsed(view);
            header.Expanded = !collapsed[view];
            UpdateVisibility(tree);
        }

        private bool IsCollapsed(View header) => collapsed.TryGetValue(header, out var value) && value;

        private static void UpdateVisibility(Tree tree)
        {
            foreach (var node in tree.Descendants())
            {
                var view = node.GetData<View>()!;
                // A node shows only if every ancestor is expanded, so collapsing a header also
                // hides the sections nested below it.
                var visible = node.Parents().All(x => x.Expanded);
                if (node.NodeType == SectionNodeType.IfCollapsed)
                {
                    // An IfCollapsed row belongs to the nearest Header before it among its
                    // siblings. It shows only while that header is collapsed, and never when no
                    // header comes before it.
                    var header = node.PrevSibling;
                    while (header != null && header.NodeType != SectionNodeType.Header)
                        header = header.PrevSibling;
                    visible = visible && header != null && !header.Expanded;
                }

                view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;

                if (node.NodeType == SectionNodeType.Header && FindIndicator(view) is { } indicator)
                    indicator.Collapsed = !node.Expanded;
            }
        }

        /// <summary>
        /// Depth-first search: it checks the view itself, then each child subtree in order, and
        /// returns the first indicator found or null.
        /// </summary>
        private static ICollapseIndicatorView? FindIndicator(View view)
        {
            if (view is ICollapseIndicatorView indicator)
                return indicator;
            if (view is ViewGroup group)
                return group.Children().Select(FindIndicator).FirstOrDefault(x => x != null);
            return null;
        }
    }
}
