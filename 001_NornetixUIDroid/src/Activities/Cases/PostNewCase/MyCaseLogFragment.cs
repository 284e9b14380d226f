/*
 * Shows a vertical screen with a 48 dp header bound to the view model's Header. Below it, a
 * RecyclerView fills the rest with 96 dp wide cards, one for each item of the view model's Cases
 * collection. The adapter binds each card to its item inside a per-holder subscription scope
 * nested in the fragment's Subscriptions, and tapping a card opens that item's case details. Once
 * the view exists, every change of the collection's LoadMore state refreshes the main loading
 * indicator.
 */
using System.Reactive.Disposables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// The user's own cases: the sorting header over one wide card per case; a card opens its
    /// case.
    /// </summary>
    [NavigatableFragment(typeof(MyCaseLogViewModel))]
    public class MyCaseLogFragment : ReactiveFragment<MyCaseLogViewModel>, INavigationItemHost
    {
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View CreateView()
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

            root.AddView(new WideView(Context, 48.Dp()).BindWith(ViewModel.Header, Subscriptions));

            var list = new RecyclerView(Context);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            list.SetAdapter(new CasesAdapter(ViewModel.Cases, Subscriptions));
            root.AddView(list, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            return root.MakeFrame();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The callback runs on each change of LoadMore.State and re-reads ViewModel.Cases, so
            // the loading indicator follows the paging state.
            Bindings.Add(this.SetBinding(() => ViewModel.Cases.LoadMore.State)
                .WhenSourceChanges(() => View.ShowMainLoadingOf(ViewModel.Cases)));
        }

        private class CasesAdapter : InfiniteCollectionAdapter<MyCaseLogItemViewModel>
        {
            private readonly SubscriptionsTable scope;

            public CasesAdapter(InfiniteCollectionEx<MyCaseLogItemViewModel> collection, CompositeDisposable subscriptions) : base(collection)
            {
                // One table serves the whole adapter and is tied to the fragment's subscriptions,
                // so holder bindings are disposed along with them.
                scope = new SubscriptionsTable().InScopeOf(subscriptions);
            }

            protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
            {
                var holder = new WideItemViewHolder(parent.Context, 96.Dp());
                holder.ItemView.Click += (_, _) =>
                {
                    // The position is read at tap time rather than captured at creation, because
                    // holders are reused for other items; NoPosition means the holder is not bound
                    // to an item at that moment, so the tap is ignored.
                    if (holder.BindingAdapterPosition != RecyclerView.NoPosition)
                        Collection.Items[holder.BindingAdapterPosition].ShowCaseDetails();
                };
                return holder;
            }

            /// <summary>
            /// ResetAndGetFor gives the holder its own scope and resets it on every bind, so
            /// bindings to the item that a recycled holder showed before stop.
            /// </summary>
            protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                ((WideItemViewHolder)holder).BindWith(Collection.Items[position], scope.ResetAndGetFor(holder));
            }
        }
    }
}
