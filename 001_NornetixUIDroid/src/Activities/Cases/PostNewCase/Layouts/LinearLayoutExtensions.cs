/*
 * Helpers for linear layouts: a spacer built from a device-point value, and binding that mirrors a
 * reactive collection into child views. Binding builds each view through the caller's function,
 * places item views after any existing children, and keeps one disposal scope per item in a list
 * parallel to the collection's indices, so each insert or removal at an index updates both views
 * and scopes.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

public static class LinearLayoutExtensions
{
    public static SpaceView OfSpace(this DevicePoint dp, Context? context = null) => new(context.SelfOrCurrent())
    {
        PredefinedHeight = dp
    };

    /// <summary>
    /// Keeps one view per item of the collection, in its order: a view is built (with its own
    /// scope inside subscriptions) for each item present and each item added, and removed with its
    /// scope disposed when the item goes.
    /// </summary>
    public static T BindWith<T, TItem>(this T self,
        Func<TItem, CompositeDisposable, View> bind,
        IReactiveEnumerable<TItem> collection,
        CompositeDisposable subscriptions) where T : LinearLayout
    {
        // Children present before binding stay in front; with two existing children, item 0 goes
        // to child 2.
        var offset = self.ChildCount;
        var scopes = new List<CompositeDisposable>();

        void Insert(TItem item, int index)
        {
            // Registering the scope with subscriptions is what lets the removal handler later drop
            // it from there.
            var scope = new CompositeDisposable().InScopeOf(subscriptions);
            scopes.Insert(index, scope);
            var view = bind(item, scope);
            if (self is StackView stack)
                stack.InsertItem(view, offset + index);
            else
                view.AddInto(self, x => x.WidthOfParent().HeightOfSelf());
        }

        var i = 0;
        foreach (var item in collection)
            Insert(item, i++);

        collection.ItemAdded.Subscribe(x => Insert(x.Value, x.IndexInArray)).InScopeOf(subscriptions);
        collection.ItemRemoved.Subscribe(x =>
        {
            self.RemoveViewAt(offset + x.IndexInArray);
            // The scope is read before RemoveAt shifts later entries down one index.
            var scope = scopes[x.IndexInArray];
            scopes.RemoveAt(x.IndexInArray);
            // CompositeDisposable.Remove disposes the scope it removes, ending that item's
            // bindings.
            subscriptions.Remove(scope);
        }).InScopeOf(subscriptions);

        return self;
    }

    /// <summary>
    /// Argument-order variant that forwards unchanged to the overload above.
    /// </summary>
    public static T BindWith<T, TItem>(this T self,
        IReactiveEnumerable<TItem> collection,
        Func<TItem, CompositeDisposable, View> bind,
        CompositeDisposable subscriptions) where T : LinearLayout =>
        self.BindWith(bind, collection, subscriptions);
}
