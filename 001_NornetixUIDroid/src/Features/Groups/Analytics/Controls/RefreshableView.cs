/*
 * Hosts a single content view and connects it to two view model roles. As an ILoadable binding, a
 * full-block loader covers the content while IsBusy is true. As an IChangeable binding, each
 * Changed value asks the content to refresh if the content is a SectionsView. The two BehaviorFor
 * overloads are separate, so a caller binds one or both into its own scopes.
 */
using System;
using System.Reactive;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// Holds one content view: a loader covers it while a loadable view model is busy, and a
    /// changeable view model's each change refreshes it (a SectionsView lays its rows out again).
    /// </summary>
    public class RefreshableView : RelativeLayout,
        IBindable<RefreshableView, ILoadable>,
        IBindable<RefreshableView, IChangeable>
    {
        private View? item;

        public RefreshableView(Context? context = null)
            : base(context.SelfOrCurrent())
        {
        }

        /// <summary>
        /// Read before any value is set, this returns null despite its non-nullable type.
        /// </summary>
        public View Item
        {
            get => item!;
            set
            {
                // A replaced item is removed first, so the layout only ever holds the current item
                // and the loader.
                if (item != null)
                    RemoveView(item);
                item = value;
                // The item fills the whole layout, so the loader added over it covers it
                // completely.
                value.AddInto(this, x => x.WidthOfParent().HeightOfParent());
            }
        }

        public BehaviorSet<ILoadable, RefreshableView> BehaviorFor(ILoadable viewModel) =>
            new BehaviorSet<ILoadable, RefreshableView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    vm.IsBusy
                        .ShowLoader(v, () => new FullScreenBlockLoadingView(v.Context))
                        .InScopeOf(s);
                });

        public BehaviorSet<IChangeable, RefreshableView> BehaviorFor(IChangeable viewModel) =>
            new BehaviorSet<IChangeable, RefreshableView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Content of any other type ignores changes; only a SectionsView lays its rows
                    // out again.
                    vm.Changed
                        .Subscribe(_ => (v.item as SectionsView)?.Refresh())
                        .InScopeOf(s);
                });
    }
}
