using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Adapters
{
    /// <summary>
    /// Lists the view model's specialties, one row each with the icon and the specialty's title;
    /// reads the view model directly, so it holds no copy, and a tap selects that specialty.
    /// </summary>
    public class SpecialtiesListAdapter : RecyclerView.Adapter
    {
        private readonly SelectSpecialityViewModel viewModel;

        public SpecialtiesListAdapter(SelectSpecialityViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// Drawable shown at the start of each row; 0 shows none.
        /// </summary>
        public int Icon { get; set; }

        public override int ItemCount => viewModel.Items.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_specialty_item, parent, false);
            var holder = new SpecialtyViewHolder(view);
            view.Click += (sender, e) => viewModel.Selected(holder.AdapterPosition);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = (SpecialtyViewHolder)holder;
            vh.Title.Text = viewModel.Items[position].Specialty.Title;
            vh.Icon.SetImageResource(Icon);
            vh.Icon.Visibility = Icon == 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        private class SpecialtyViewHolder : RecyclerView.ViewHolder
        {
            public SpecialtyViewHolder(View itemView) : base(itemView)
            {
                Icon = itemView.FindViewById<ImageView>(Resource.Id.icon);
                Title = itemView.FindViewById<TextView>(Resource.Id.title);
            }

            public ImageView Icon { get; }

            public TextView Title { get; }
        }
    }
}
