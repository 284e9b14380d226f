/*
 * Feeds a list view from the exams view model with one row per item. Inflated rows are reused, and
 * each row keeps a CmeItemViewHolder in its Tag so the child view lookups run once per row view.
 */
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Groups;

namespace Nornetix.UI.Droid.Adapters.CME
{
    public class CmeListAdapter : BaseAdapter
    {
        private readonly CmeMyExamsViewModel viewModel;

        public CmeListAdapter(CmeMyExamsViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public override int Count => viewModel.Count;

        /// <summary>
        /// Returns the position itself boxed as a Java object, not the group info.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.From(parent.Context)
                    .Inflate(Resource.Layout.fragment_cme_exam_info_item, parent, false);
            }

            // A recycled row already carries its holder, and a freshly inflated row gets a new one
            // stored in Tag.
            var viewHolder = convertView.Tag as CmeItemViewHolder;

            if (viewHolder == null)
            {
                viewHolder = new CmeItemViewHolder(convertView);
                convertView.Tag = viewHolder;
            }

            // Every row receives the same Active flag, so either all rows show the start button or
            // none do.
            viewHolder.UpdateData(viewModel[position], viewModel.Active);

            return convertView;
        }
    }
}
