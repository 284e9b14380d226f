/*
 * Provides row view holders for a cards filter list, where each row shows one option of a
 * selection filter. Bind takes the option from the node, finds the first selection filter on the
 * view model whose items contain it, and records the option's index. It then subscribes to that
 * selection's Changed event, so every change refreshes the bold title and check icon. Clicking a
 * row toggles the option in that selection. The specialty variant also tints a circle icon with
 * the color the current color schema gives for the option's value.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common.Filterings;
using Nornetix.Core.Presentation.Common.Selections;
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Common.UITheme;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Android.Text;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Cards.CardsFilters.Viewholders
{
    public abstract class CardsFilterItemViewHolder : RecyclerView.ViewHolder
    {
        protected ImageView CheckIcon { get; set; }
        protected TextView Title { get; set; }

        /// <summary>
        /// Bind sets these, and the click and Changed handlers read them.
        /// </summary>
        protected Option Item { get; set; }
        protected Selection<Option> SelectionModel { get; set; }
        protected int ItemIndex { get; set; }

        public CardsFilterItemViewHolder(View itemView) : base(itemView)
        {
            Title = itemView.FindViewById<TextView>(Resource.Id.cardsFilter_title);
            CheckIcon = itemView.FindViewById<ImageView>(Resource.Id.cardsFilter_checkIcon);

            // The click handler is subscribed once, in the constructor, so a recycled holder
            // toggles whichever option its last Bind stored.
            itemView.Click += OnItemClick;
        }

        void OnItemClick(object sender, EventArgs e)
        {
            SelectionModel.ToggleItem(Item);
        }

        void SetChecked()
        {
            // The selection is checked by index, so ItemIndex must match the option's position in
            // SelectionModel.Items.
            var isSelected = SelectionModel.IsSelected(ItemIndex);

            Title.SetTypeface(null, isSelected ? TypefaceStyle.Bold : TypefaceStyle.Normal);
            CheckIcon.Visibility = isSelected ? ViewStates.Visible : ViewStates.Invisible;
        }

        public virtual void Bind(Node node, CardsFilterViewModel viewModel)
        {
            // Only filterings of the selection type whose model is a Selection<Option> can own a
            // row's option.
            var selectionFilters = viewModel.Filterings
                .Where(filtering => filtering.Type == ContentFilteringType.Selection)
                .Where(filtering => filtering.Model is Selection<Option>);

            // The node's data is a style-to-option dictionary, and only the option in its first
            // entry is used.
            Item = node.GetData<Dictionary<ContentFilteringStyle, Option>>().First().Value;
            // First throws when no filter's items contain the option, so each node's option must
            // belong to one of these selections.
            SelectionModel = (Selection<Option>)selectionFilters.First(filtering => ((Selection<Option>)filtering.Model).Items.Contains(Item)).Model;
            ItemIndex = Array.FindIndex(SelectionModel.Items, row => row == Item);

            // The handler is registered through CrossCutting.Weak.EventHandler with this holder as
            // its target, so each selection change reruns SetChecked on this holder.
            SelectionModel.Changed += CrossCutting.Weak.EventHandler(this, me => me.SetChecked);

            Title.Text = Item.Title;

            SetChecked();
        }
    }

    public class CardsOptionFilterItemViewHolder : CardsFilterItemViewHolder
    {
        public CardsOptionFilterItemViewHolder(View itemView) : base(itemView) { }

        public static CardsOptionFilterItemViewHolder Create(ViewGroup parent)
        {
            return new CardsOptionFilterItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_cards_filter_option, parent, false));
        }
    }

    public class CardsSpecialtyOptionFilterItemViewHolder : CardsFilterItemViewHolder
    {
        public ImageView SpecialtyIcon { get; }

        public CardsSpecialtyOptionFilterItemViewHolder(View itemView) : base(itemView)
        {
            SpecialtyIcon = itemView.FindViewById<ImageView>(Resource.Id.specialityCircle);
        }

        public static CardsSpecialtyOptionFilterItemViewHolder Create(ViewGroup parent)
        {
            return new CardsSpecialtyOptionFilterItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_cards_filter_specialty_option, parent, false));
        }

        public override void Bind(Node node, CardsFilterViewModel viewModel)
        {
            base.Bind(node, viewModel);

            // The option's Value is used as a string key for the color lookup, and ParseColor
            // turns the returned color string into a Color.
            var specialtyColor = Color.ParseColor(ColorSchema.Current.GetSpecialtyColor(Item.Value as string));

            SpecialtyIcon.SetColorFilter(specialtyColor);
        }
    }
}
