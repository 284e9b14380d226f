/*
 * Shows an event's home menu with the event's banner as its header, and keeps the banner in step
 * with the view model's Event for as long as the view lives. The menu comes from the base menu
 * fragment. The adapter made here handles three node types from HomeViewModel (tier, sponsor, CME
 * group) and passes every other type back to the base adapter. A tap on a sponsor or CME row is
 * resolved against the tree at tap time, by the row's current adapter position.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Menus;
using System;
using System.Reactive.Linq;

namespace Nornetix.UI.Droid.Features.Events
{
    /// <summary>
    /// An event's home: the event's banner over its menu, then its CME row and its featured
    /// sponsors by tier.
    /// </summary>
    [NavigatableFragment(typeof(HomeViewModel))]
    public class HomeFragment : MenuViewFragment<HomeViewModel>
    {
        /// <summary>
        /// Set in OnViewCreated and given each value of the view model's Event.
        /// </summary>
        private TopBannerView banner;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The banner is assigned to the field and made the header before the subscription
            // below reads the field.
            this.SetHeader(this.banner = new TopBannerView(Context));

            // observeInitialValue: true pushes the current Event at once, so the banner is filled
            // before any change. The subscription is disposed with ViewScope when the view goes.
            ViewModel
                .ObserveProperty(m => m.Event, observeInitialValue: true)
                .Subscribe(banner.SetEvent)
                .InScopeOf(ViewScope);
        }

        /// <summary>
        /// The base fragment's adapter hook. The home's adapter is given the view model so its rows
        /// can run its commands.
        /// </summary>
        protected override GenericMenuAdapter CreateAdapter() => new HomeMenuAdapter(ViewModel);

        /// <summary>
        /// The menu's rows, and the rows the home adds: a tier is a header, a sponsor and the CME
        /// group are rows that open them.
        /// </summary>
        private class HomeMenuAdapter : GenericMenuAdapter
        {
            private readonly HomeViewModel model;

            public HomeMenuAdapter(HomeViewModel model)
            {
                this.model = model;
            }

            /// <summary>
            /// View types not handled here fall through to the base adapter, so the ordinary menu
            /// rows keep their own cells.
            /// </summary>
            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                switch (viewType)
                {
                    case HomeViewModel.Node_Tier:
                        return new HeaderCellWithIconViewHolder(parent.Context);
                    // Sponsor and CME rows share one cell type and one click handler. The handler
                    // tells them apart by the node's data, not by the view type.
                    case HomeViewModel.Node_Sponsor:
                    case HomeViewModel.Node_Cme:
                        var item = new ListItemViewHolder(parent.Context);
                        // The handler is attached once, when the holder is created, and reads the
                        // position only when tapped, because a recycled holder is bound to
                        // different nodes over its life.
                        item.ItemView.Click += (_, _) =>
                        {
                            // NoPosition means the holder is not bound to an item at that moment,
                            // so the tap is ignored.
                            if (item.BindingAdapterPosition == RecyclerView.NoPosition)
                                return;
                            var node = Tree.GetNode(item.BindingAdapterPosition);
                            // A Sponsor goes to ShowSponsorCommand. Any other data is read as a
                            // CmeListItem, and the null-conditional call skips navigation when
                            // GetData gives null.
                            if (node.Data is Sponsor sponsor)
                                model.ShowSponsorCommand.Execute(sponsor);
                            else
                                node.GetData<HomeViewModel.CmeListItem>()?.Navigate();
                        };
                        return item;
                    default:
                        return base.OnCreateNodeViewHolder(parent, viewType);
                }
            }

            /// <summary>
            /// Binding switches on the same node types as creation. Each cast relies on
            /// OnCreateNodeViewHolder having made the matching holder for that type.
            /// </summary>
            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                switch (node.NodeType)
                {
                    case HomeViewModel.Node_Tier:
                        ((HeaderCellWithIconViewHolder)holder).Content.Title.Text = node.GetData<SponsorTier>()?.Name;
                        break;
                    case HomeViewModel.Node_Sponsor:
                        ((ListItemViewHolder)holder).Title.Text = node.GetData<Sponsor>()?.Name;
                        ((ListItemViewHolder)holder).Badge.Visibility = ViewStates.Gone;
                        break;
                    case HomeViewModel.Node_Cme:
                        ((ListItemViewHolder)holder).Title.Text = node.GetData<HomeViewModel.CmeListItem>()?.Group.GroupName;
                        ((ListItemViewHolder)holder).Badge.Visibility = ViewStates.Gone;
                        break;
                    default:
                        base.OnBindNodeViewHolder(holder, node);
                        break;
                }
            }
        }
    }
}
