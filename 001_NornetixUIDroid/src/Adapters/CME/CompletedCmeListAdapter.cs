/*
 * Binds each entry of a CME exams view model to a list row, inflating a row only when none is
 * recycled. A view holder is cached in each row's Tag, so a reused row skips the subview lookups.
 * The row count comes from the view model, and each row is filled from the item at its position
 * together with the view model's Active flag.
 */
using System;

using Android.Content;
using AndroidX.AppCompat.App;
using Android.Views;
using Android.Widget;

using Nornetix.Core.Presentation.Groups;

namespace Nornetix.UI.Droid.Adapters.CME
{
    public class CompletedCmeListAdapter : BaseAdapter
    {
        CmeMyExamsViewModel viewModel;
        AppCompatActivity context;

        public CompletedCmeListAdapter(AppCompatActivity context, CmeMyExamsViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.context = context;
        }

        public override int Count => viewModel.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position itself, boxed as a Java object, rather than the exam item, so
            // callers get only the index from the adapter.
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
                convertView = context.LayoutInflater.Inflate(Resource.Layout.IndividualCmeView, parent, false);
            }

            // The Tag check is separate from the inflate check, so a recycled row that has no
            // holder still gets one before it is bound.
            var tag = convertView.Tag as CmeItemViewHolder;

            if (tag == null)
            {
                tag = new CmeItemViewHolder(convertView);
                convertView.Tag = tag;
            }

            tag.UpdateData(this.viewModel[position], this.viewModel.Active);

            return convertView;
        }
    }
}
