/*
 * Header row of the deck-creation tree. Create inflates the layout, Initialize takes the
 * CreateCardDeckViewModel from a tree node and binds its NumberOfCards to the Value text, and
 * SetExpanded turns the toggler to the expanded or collapsed state.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Cards;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Cards.CardDeck
{
    /// <summary>
    /// Collapsible header of the card-count picker, showing the number of cards chosen.
    /// </summary>
    public class CreateCardDeckHeaderViewHolder : RecyclerView.ViewHolder, IExpandable
    {
        /// <summary>
        /// Owned by the holder, so its single binding lives as long as the holder does and is
        /// replaced on each Initialize.
        /// </summary>
        readonly Bindings bindings = new Bindings();

        public ImageView Toggler { get; }
        public TextView Value { get; }

        public CreateCardDeckViewModel ViewModel { get; private set; }

        public CreateCardDeckHeaderViewHolder(View itemView) : base(itemView)
        {
            Value = itemView.FindViewById<TextView>(Resource.Id.numberOfCards);
            Toggler = itemView.FindViewById<ImageView>(Resource.Id.toggler);
        }

        public static CreateCardDeckHeaderViewHolder Create(ViewGroup parent)
        {
            return new CreateCardDeckHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_create_cards_deck_header, parent, false));
        }

        public void Initialize(Node node)
        {
            ViewModel = node.GetData<CreateCardDeckViewModel>();

            // Cleared first so a recycled header stops following the previous model.
            bindings.Clear();
            // Value shows the count as plain ToString text; a count of 20 shows as 20.
            bindings.Add(this.SetBinding(() => ViewModel.NumberOfCards).WhenSourceChanges(() => Value.Text = ViewModel.NumberOfCards.ToString()));
        }

        public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction()
        {
            return new ExpandCollapseDecoration(null);
        }

        public void SetExpanded(bool expanded, bool animated = false)
        {
            // animated defaults to false, so a caller that only restores state gets an instant
            // turn.
            Toggler.ExpandRotate(expanded, animated);
        }
    }
}
