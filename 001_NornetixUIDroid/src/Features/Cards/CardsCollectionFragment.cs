using Nornetix.Core.Presentation.Cards;
using Nornetix.UI.Droid.Fragments;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// Endless scrolling list of cards, each drawn with the card listing row.
/// </summary>
public class CardsCollectionFragment : InfiniteCollectionFragment<CardListItem, CardListItemViewHolder>
{
    protected override int ItemLayoutId => Resource.Layout.item_card_listing;

    public void SetItemClick(System.Action<CardListItem> action)
    {
        ItemClickAction = action;
    }
}
