/*
 * Builds the header row for a cards filter section. It shows the selection's name, keeps a binding
 * from the selection's Preview to the info text, and rotates an arrow when the section expands or
 * collapses. Initialize clears the previous binding before adding the new one, so a recycled
 * holder stops mirroring the selection it showed before. The static factory supplies the
 * decoration the tree adapter uses for expand and collapse.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common.Filterings;
using Nornetix.Core.Presentation.Common.Selections;
using Nornetix.Core.Presentation.Common.UITheme;
using Nornetix.CrossCutting;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;
using System.Dynamic;
using System.Linq.Expressions;
using Android.Text;
using Android.Graphics.Drawables;

namespace Nornetix.UI.Droid.Features.Cards.CardsFilters.Viewholders
{
    public class CardsFilterSectionViewHolder : RecyclerView.ViewHolder, IExpandable
    {
        public ImageView Toggler { get; }
        public TextView Name { get; }
        public TextView SelectionInfo { get; }

        public Selection<Option> SelectionOption { get; private set; }

        /// <summary>
        /// Keeps this holder's bindings referenced while it shows a section, so they keep updating.
        /// </summary>
        readonly Bindings bindings = new Bindings();

        public CardsFilterSectionViewHolder(View itemView) : base(itemView)
        {
            Name = itemView.FindViewById<TextView>(Resource.Id.cardsFilterSectionHeader);
            Toggler = itemView.FindViewById<ImageView>(Resource.Id.cardsFilterSectionHeaderarrow);
            SelectionInfo = itemView.FindViewById<TextView>(Resource.Id.cardsFilterSectionHeaderSelectionInfo);
        }

        public static CardsFilterSectionViewHolder Create(ViewGroup parent)
        {
            return new CardsFilterSectionViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_cards_filter_header, parent, false));
        }

        public void Initialize(Node node)
        {
            SelectionOption = node.GetData<Selection<Option>>();

            Name.Text = SelectionOption.Name;

            bindings.Clear();

            // With BindingMode.Default, each change to Preview updates the SelectionInfo text.
            bindings.Add(this.SetBinding(() => SelectionOption.Preview, () => SelectionInfo.Text, BindingMode.Default));
        }

        public static ITreeNodeViewHolderDecoration CreateExpandCollapseInteraction()
        {
            return new ExpandCollapseDecoration(null);
        }

        public void SetExpanded(bool expanded, bool animated = false)
        {
            // The arrow is rotated to match the expanded state, with animation only when the
            // caller asks for it.
            ViewExtensions.ExpandRotate(Toggler, expanded, animated);
        }
    }
}
