/*
 * Adapts an array of ScoreModel values to a RecyclerView, one MSEHintViewHolder card per score.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Adapters.PASS
{
    public class MSEHintsAdapter : RecyclerView.Adapter
    {
        private ScoreModel[] list;

        public MSEHintsAdapter(ScoreModel[] list)
        {
            this.list = list;
        }

        /// <summary>
        /// The count is read from the array on each call, so a null array passed to the constructor
        /// throws here.
        /// </summary>
        public override int ItemCount => this.list.Length;

        /// <summary>
        /// The cast holds because OnCreateViewHolder only ever creates MSEHintViewHolder instances.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((MSEHintViewHolder)holder).UpdateData(this.list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The parent is passed so layout parameters resolve against it, and false leaves
            // attaching the view to the RecyclerView.
            return new MSEHintViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_MSE_hint_description, parent, false));
        }
    }
}
