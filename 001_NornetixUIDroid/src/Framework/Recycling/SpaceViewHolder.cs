/*
 * A blank row whose height is set in dp through SetHeight, used as vertical space in a list.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class SpaceViewHolder : RecyclerView.ViewHolder
    {
        private SpaceViewHolder(View itemView) : base(itemView)
        {
        }

        /// <summary>
        /// The first call creates match-parent params with the pixel height from GetPx. Later calls
        /// change only the height, and request a layout only when the value differs, so a rebind at
        /// the same height costs no layout pass.
        /// </summary>
        public void SetHeight(float dp)
        {
            var heightPx = ItemView.Context.GetPx(dp);
            var lp = ItemView.LayoutParameters;
            if (lp == null)
            {
                lp = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, heightPx);
                ItemView.LayoutParameters = lp;
            }
            else if (lp.Height != heightPx)
            {
                lp.Height = heightPx;
                ItemView.RequestLayout();
            }
        }

        public static SpaceViewHolder Create(ViewGroup parent) => new (new View(parent.Context));
    }
}
