/*
 * Turns a card filter view model into a two-level tree for the TreeAdapter base class and supplies
 * the view holders that draw it. Each filtering of type Selection whose model is a
 * Selection<Option> becomes a section node, and its items become child option nodes. Each option
 * node carries a one-entry dictionary that pairs its filtering's style with the option, and
 * GetNodeViewType reads that style to pick the option row layout. The base class then calls
 * OnCreateNodeViewHolder with that view type, and OnBindNodeViewHolder with the same value through
 * holder.ItemViewType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Features.Cards.CardsFilters.Viewholders;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common.Filterings;
using Nornetix.Core.Presentation.Common.Selections;

namespace Nornetix.UI.Droid.Features.Cards.CardDeck
{
	public class CardsFilterRecyclerViewAdapter : TreeAdapter
	{
		private const int CardsFilterSectionViewType = 1;
		
		private const int CardsFilterItemViewType = 2;
		
		private readonly CardsFilterViewModel _viewModel;
		
		public CardsFilterRecyclerViewAdapter(CardsFilterViewModel viewModel)
		{
			_viewModel = viewModel;
			
			// The expand/collapse interaction comes from the section holder class and is
			// registered before the tree is set.
			AddDecoration(CardsFilterSectionViewHolder.CreateExpandCollapseInteraction());

			SetTree(BuildTree(viewModel));
		}
		
		public override int GetNodeViewType(Node node)
		{
			if (node.NodeType == CardsFilterItemViewType)
			{
				// The style key is read from the node's single-entry dictionary, so the dictionary
				// must not be empty.
				var contentFilteringStyle = node.GetData<Dictionary<ContentFilteringStyle, Option>>().First().Key;
				// The item view type is offset by the style's numeric value, for example 2 + 1 = 3
				// selects the specialty option holder. Only offsets 0 and 1, giving types 2 and 3,
				// are matched when holders are created and bound.
				return CardsFilterItemViewType + (int)contentFilteringStyle;
			}
			
			return node.NodeType;
		}
		
		public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
		{
			switch (viewType)
			{
				case CardsFilterSectionViewType:
					return CreateCardsFilterSectionViewHolder(parent);
				
				case CardsFilterItemViewType:
				case CardsFilterItemViewType + 1:
					return CreateCardsFilterItemViewHolder(parent, viewType);
					
				default:
					return null;
			}
		}

		public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
		{
			// ItemViewType is the value from GetNodeViewType, so both option layouts share one
			// binding path.
			switch (holder.ItemViewType)
			{
				case CardsFilterSectionViewType:
				{
					var deckMasterHeaderViewHolder = (CardsFilterSectionViewHolder)holder;
					OnBindCardsFilterSectionViewHolder(node, deckMasterHeaderViewHolder);
					break;
				}
				case CardsFilterItemViewType:
				case CardsFilterItemViewType + 1:
				{
					var cardsFilterItemViewHolder = (CardsFilterItemViewHolder)holder;
					OnBindCardsFilterItemViewHolder(node, cardsFilterItemViewHolder);
					break;
				}
			}
		}

		private CardsFilterItemViewHolder CreateCardsFilterItemViewHolder(ViewGroup parent, int viewType)
		{
			switch (viewType)
			{
				case CardsFilterItemViewType:
					return CardsOptionFilterItemViewHolder.Create(parent);
				
				case CardsFilterItemViewType + 1:
					return CardsSpecialtyOptionFilterItemViewHolder.Create(parent);
				
				default:
					return null;
			}
		}
		
		private RecyclerView.ViewHolder CreateCardsFilterSectionViewHolder(ViewGroup parent)
		{
			return CardsFilterSectionViewHolder.Create(parent);
		}

		private void OnBindCardsFilterSectionViewHolder(Node node, CardsFilterSectionViewHolder deckMasterHeaderViewHolder)
		{
			deckMasterHeaderViewHolder.Initialize(node);
		}
		
		private void OnBindCardsFilterItemViewHolder(Node node, CardsFilterItemViewHolder cardsFilterItemViewHolder)
		{
			// The view model is passed along so the option holder can work with the shared filter
			// state.
			cardsFilterItemViewHolder.Bind(node, _viewModel);
		}
		
		private Tree BuildTree(CardsFilterViewModel viewModel)
		{
			var tree = new Tree();

			// Filterings of any other type or model are left out, so they get no section.
			var nodes = viewModel.Filterings.Where(filtering => filtering.Type == ContentFilteringType.Selection)
				.Where(filtering => filtering.Model is Selection<Option>)
				.Select(
					filtering =>
					{
						var selection = (Selection<Option>)filtering.Model;
						var node = new Node
						{
							NodeType = CardsFilterSectionViewType,
							Data = selection,
							Expanded = filtering.Style == ContentFilteringStyle.None
						};
						node.Children.AddRange(selection.Items.Select(item =>
							new Node
							{
								NodeType = CardsFilterItemViewType,
								Data = new Dictionary<ContentFilteringStyle, Option>() { { filtering.Style, item } }
							}));
					
						return node;
					}
				).ToList();

			tree.Children.AddRange(nodes);
			
			return tree;
		}
	}
}
