/*
 * Shows the view model's Sponsors as the rows of a tree that SponsorsTree.Build makes from them,
 * rebuilt whenever Sponsors changes, with the load state shown on the view. The adapter maps
 * SponsorsTree's node types to holders: section headers for tiers and person lists, person rows,
 * spacers, and single-text rows for a sponsor's name, location and description. On a tap, person
 * rows and sponsor-name rows look up their node by position and pass its data to the view model's
 * commands.
 */
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Events;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Events
{
    /// <summary>
    /// An event's sponsors by tier: each sponsor's name opens the sponsor, its people open their
    /// profiles.
    /// </summary>
    [NavigatableFragment(typeof(SponsorsViewModel))]
    public class SponsorsFragment : BaseViewModelFragment2<SponsorsViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Built in OnCreateView. It is the fragment's only content.
        /// </summary>
        private RecyclerView recyclerView;
        /// <summary>
        /// Set in OnCreateView and given a new tree by the Sponsors binding.
        /// </summary>
        private Adapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(Context);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            // The adapter is assigned in the same statement that installs it, because the Sponsors
            // binding in OnViewCreated goes through the field.
            recyclerView.SetAdapter(adapter = new Adapter(ViewModel));
            return recyclerView.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each change of the Load state is shown on the view through ShowStateOf.
            Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
            // Every change of Sponsors builds a whole new tree and replaces the adapter's tree
            // with it.
            Bindings.Add(this.SetBinding(() => ViewModel.Sponsors).WhenSourceChanges(() => adapter.SetTree(SponsorsTree.Build(ViewModel.Sponsors))));
        }

        /// <summary>
        /// The rows of SponsorsTree's node types.
        /// </summary>
        private class Adapter : TreeAdapter
        {
            /// <summary>
            /// Used by the click handlers to run ShowPersonCommand and ShowSponsorCommand.
            /// </summary>
            private readonly SponsorsViewModel model;

            public Adapter(SponsorsViewModel model)
            {
                this.model = model;
            }

            /// <summary>
            /// Tier headers and person-list headers share SectionHeaderViewHolder. Location rows,
            /// description rows and any other type get a plain TextHolder with no click.
            /// </summary>
            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                switch (viewType)
                {
                    case SponsorsTree.TypeSponsorTier:
                    case SponsorsTree.PersonListType:
                        return SectionHeaderViewHolder.Create(parent);
                    case SponsorsTree.PersonType:
                        return PersonViewHolder.Create(parent)
                            .OnClick((_, position) => model.ShowPersonCommand.Execute(Tree.GetNode(position).GetData<UserInfo>()));
                    case SponsorsTree.SpacerType:
                        return SpaceViewHolder.Create(parent);
                    case SponsorsTree.PracticeHeaderType:
                        return new TextHolder(new AppCompatTextView(parent.Context))
                            .OnClick((_, position) => model.ShowSponsorCommand.Execute(Tree.GetNode(position).GetData<Sponsor>()));
                    default:
                        return new TextHolder(new AppCompatTextView(parent.Context));
                }
            }

            /// <summary>
            /// Binding switches on the node type, and each cast relies on OnCreateNodeViewHolder
            /// having made the matching holder. A type not listed is left unbound.
            /// </summary>
            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                switch (node.NodeType)
                {
                    case SponsorsTree.TypeSponsorTier:
                        ((SectionHeaderViewHolder)holder).SetTitle(node.GetData<SponsorTier>().Name);
                        break;
                    case SponsorsTree.PersonListType:
                        ((SectionHeaderViewHolder)holder).SetTitle(node.GetData<string>());
                        break;
                    case SponsorsTree.PersonType:
                        ((PersonViewHolder)holder).SetPerson(node.GetData<UserInfo>());
                        break;
                    case SponsorsTree.SpacerType:
                        ((SpaceViewHolder)holder).SetHeight(node.GetData<SponsorsTree.Spacer>().Height);
                        break;
                    case SponsorsTree.PracticeHeaderType:
                        ((TextHolder)holder).Text.Text = node.GetData<Sponsor>().Name;
                        break;
                    case SponsorsTree.PracticeLocationType:
                        ((TextHolder)holder).Text.Text = node.GetData<Sponsor>().Location?.Address;
                        break;
                    case SponsorsTree.PracticeDescriptionType:
                        ((TextHolder)holder).Text.Text = node.GetData<Sponsor>().Description;
                        break;
                }
            }
        }

        /// <summary>
        /// A row that is a single text view, exposed as Text for binding.
        /// </summary>
        private class TextHolder : RecyclerView.ViewHolder
        {
            public TextHolder(AppCompatTextView text) : base(text)
            {
                Text = text;
            }

            public AppCompatTextView Text { get; }
        }
    }
}
